using Solvador.Models;
using Solvador.Services;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;

namespace Solvador
{
    /// <summary>
    /// Handles the answer flow from a screen: reads the clipboard, hands it to
    /// ResultCapture, and shows the outcome as an alert.
    /// </summary>
    internal static class ResultPrompt
    {
        /// <summary>
        /// On a saved entry's page, where the history row already exists: attach the
        /// answer to it.
        /// </summary>
        public static async Task<bool> CaptureAsync(Page page, string recordId, string? generatedPrompt = null)
        {
            // A null clipboard is passed on as is; ResultCapture turns it into the Empty outcome
            // shown to the user.
            string clipboard = await ReadClipboardAsync();
            CaptureOutcome outcome = ResultCapture.Apply(recordId, clipboard, generatedPrompt);
            await ShowAsync(page, outcome);
            return outcome.IsSaved;
        }

        /// <summary>
        /// On the Video page, where there is no row yet: the answer arrives
        /// first, and saving it is what creates the row.
        /// </summary>
        public static async Task<string> SaveNewAsync(Page page, AnalysisRecord draft, string generatedPrompt)
        {
            if (draft == null)
            {
                // With no draft there is nothing to save, so this reports RecordGone without
                // touching the clipboard.
                await ShowAsync(page, new CaptureOutcome(CaptureStatus.RecordGone, null));
                return null;
            }

            string clipboard = await ReadClipboardAsync();
            // Rejection runs before any room is made, so an empty, repeated or too-short clipboard
            // never costs the user a history entry.
            CaptureOutcome rejection = ResultCapture.Reject(clipboard, generatedPrompt);
            if (rejection != null)
            {
                await ShowAsync(page, rejection);
                return null;
            }

            // Clear room before creating the row, never after.
            if (!await HistoryLimitDialog.EnsureRoomAsync(page))
            {
                // The user declined to clear room, so nothing is created and the caller gets null.
                return null;
            }

            AnalysisRecord saved = ResultCapture.Answer(draft, clipboard);
            // Room was made above, but Save can still refuse at the limit; the row is then not
            // created and null tells the caller nothing was saved.
            if (!HistoryRecorder.Save(saved, SolvadorEdition.HistoryLimit))
            {
                await page.DisplayAlertAsync(
                    "History is full",
                    "There was no room left in your history. Press Save the answer again.",
                    "OK");
                return null;
            }

            // The outcome is rebuilt from the saved record so the alert reflects what was actually
            // stored, verdict or not.
            await ShowAsync(page, ResultCapture.OutcomeOf(saved));
            return saved.Id;
        }

        /// <summary>The clipboard's text, or null when it holds nothing readable.</summary>
        private static async Task<string> ReadClipboardAsync()
        {
            // HasText is checked first so a clipboard holding images or nothing reads as null
            // rather than failing.
            return Clipboard.Default.HasText
                ? await Clipboard.Default.GetTextAsync()
                : null;
        }

        private static async Task ShowAsync(Page page, CaptureOutcome outcome)
        {
            // Statuses not listed here show no alert at all.
            switch (outcome.Status)
            {
                case CaptureStatus.Saved:
                    await page.DisplayAlertAsync(
                        "Answer saved",
                        "It is in your history." + Environment.NewLine + Environment.NewLine + Controls.VerdictView.Summarize(outcome.Verdict),
                        "OK");
                    break;

                case CaptureStatus.SavedWithoutVerdict:
                    // Not an error: the answer is there, it just carries no verdict.
                    await page.DisplayAlertAsync(
                        "Answer saved",
                        "It is in your history." + Environment.NewLine + Environment.NewLine
                            + "The AI left out the machine-readable line at the end, so this one has no badges. The answer itself is saved in full.",
                        "OK");
                    break;

                case CaptureStatus.Empty:
                    await page.DisplayAlertAsync(
                        "Clipboard empty",
                        "Copy the AI's answer first, then press Save the answer.",
                        "OK");
                    break;

                case CaptureStatus.StillThePrompt:
                    await page.DisplayAlertAsync(
                        "That is still the prompt",
                        "The clipboard holds the prompt Solvador made, not an answer."
                            + Environment.NewLine + Environment.NewLine
                            + "Paste it into the AI, wait for the reply, copy the reply, and then come back here.",
                        "OK");
                    break;

                case CaptureStatus.TooShort:
                    await page.DisplayAlertAsync(
                        "That does not look like an answer",
                        "What is in the clipboard is too short to be an answer. Copy the AI's full reply and try again.",
                        "OK");
                    break;

                case CaptureStatus.RecordGone:
                    await page.DisplayAlertAsync(
                        "Nothing to attach it to",
                        "There is no analysis waiting for this answer. Generate the prompt again if you want to save an answer for it.",
                        "OK");
                    break;
            }
        }
    }
}
