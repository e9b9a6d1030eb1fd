/*
 * Shows one saved history record, looked up by the id the page was built with, and reloads it each
 * time the page appears. Load fills the labels, badges and link rows, then shows either a pending
 * card or the result, rendered as HTML in a web view. The button handlers look the record up again
 * through the same id rather than keeping a copy, so they act on its current state. After the web
 * view loads, it is resized to its measured content height, and http or https links inside it open
 * in the system browser. Each handler runs its work through SafeUi.Safely.
 */
using System.Globalization;
using Microsoft.Maui.Controls.Xaml;
using Solvador.Controls;
using Solvador.Services;

namespace Solvador;

/// <summary>
/// Shows one saved analysis or summary. There is deliberately no "Analyze" button here: every record
/// already has the instructions baked in, so you open it, read it, and paste or copy it.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class HistoryDetailPage : ContentPage
{
    /// <summary>
    /// This id is the only state the page keeps, and every lookup in HistoryStore goes through it.
    /// </summary>
    private readonly string _recordId;

    public HistoryDetailPage(string recordId)
    {
        InitializeComponent();
        _recordId = recordId;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Load runs on every appearance, not only at construction, so coming back from another
        // page re-reads the record.
        Load();
    }

    private void Load()
    {
        var record = HistoryStore.Find(_recordId);
        // If the record cannot be found, such as after it was removed, the page closes instead of
        // showing empty fields.
        if (record is null)
        {
            SafeUi.Safely(this, () => Navigation.PopAsync());
            return;
        }

        TitleLabel.Text = record.Title;
        DetailsLabel.Text = Details(record);
        Title = "Saved " + PromptNames.Result(record.IsSummary);
        CopyButton.Text = "Copy the " + PromptNames.Result(record.IsSummary);
        PendingLabel.Text = "No " + PromptNames.Result(record.IsSummary) + " saved for this one yet.";
        Badges.Show(record.Verdict);
        ShowLinks(record);

        // The pending card and the four result controls are shown in opposite cases. The PDF
        // button also requires the pro edition.
        PendingCard.IsVisible = !record.HasResult;
        ResultWebView.IsVisible = record.HasResult;
        CopyButton.IsVisible = record.HasResult;
        SavePdfButton.IsVisible = record.HasResult && SolvadorEdition.IsPro;
        ShareButton.IsVisible = record.HasResult;

        // A record can have HasResult set with blank Result text. In that case the web view source
        // is left unchanged.
        if (record.HasResult && !string.IsNullOrWhiteSpace(record.Result))
        {
            var html = AnalysisFormatter.ToHtml(record.Result, record.Language, record.IsSummary);
            ResultWebView.Source = new HtmlWebViewSource { Html = html };
        }
    }

    /// <summary>
    /// One row per link. A single link is shown as "Open the video" rather than numbered.
    /// </summary>
    private void ShowLinks(Models.AnalysisRecord record)
    {
        // Clearing comes first because Load can run many times on the same page, and each run
        // would otherwise add duplicate rows.
        LinksList.Children.Clear();

        // With two URLs the rows read "Open video 1" and "Open video 2". With one URL the row
        // reads "Open the video". With none the list stays empty.
        for (var i = 0; i < record.Urls.Count; i++)
        {
            var url = record.Urls[i];
            var label = new Label
            {
                Text = record.Urls.Count == 1 ? "Open the video" : $"Open video {i + 1}",
                FontSize = 14,
                TextColor = Color.FromArgb("#0365B1"),
                TextDecorations = TextDecorations.Underline
            };
            var tap = new TapGestureRecognizer();
            // The url variable is declared inside the loop, so each tap handler keeps its own
            // link.
            tap.Tapped += (_, _) => SafeUi.Safely(this, () => Launcher.Default.OpenAsync(url));
            label.GestureRecognizers.Add(tap);
            LinksList.Add(label);
        }
    }

    /// <summary>
    /// A subtitle "Part 2" on a summary gives "Part 2  ·  quick summary  ·  " followed by the
    /// relative time. A blank subtitle is skipped, so no separator appears at the start.
    /// </summary>
    private static string Details(Models.AnalysisRecord record)
    {
        var parts = new List<string>();
        if (!string.IsNullOrWhiteSpace(record.Subtitle))
        {
            parts.Add(record.Subtitle);
        }

        parts.Add(record.IsSummary ? "quick summary" : "full analysis");
        parts.Add(RelativeTime.Describe(record.CreatedAt));
        return string.Join("  ·  ", parts);
    }

    private void OnPasteResultClicked(object? sender, EventArgs e)
        => SafeUi.Safely(this, async () =>
        {
            // The page reloads only when a result was actually captured, which swaps the pending
            // card for the result.
            if (await ResultPrompt.CaptureAsync(this, _recordId))
            {
                Load();
            }
        });

    private void OnCopyClicked(object? sender, EventArgs e)
        => SafeUi.Safely(this, async () =>
        {
            var record = HistoryStore.Find(_recordId);
            // The record is checked again at tap time because it may have been removed or may have
            // no result text.
            if (record?.HasResult != true || string.IsNullOrWhiteSpace(record.Result))
            {
                return;
            }

            // The clipboard receives both an HTML fragment and plain text. The returned flag picks
            // which message the alert shows.
            var formatted = await RichClipboard.SetAsync(AnalysisFormatter.ToHtmlFragment(record.Result, record.Language, record.IsSummary), record.Result);
            var noun = PromptNames.ResultCapitalized(record.IsSummary);
            await DisplayAlertAsync("Copied", formatted
                ? noun + " is on the clipboard, with its formatting."
                : noun + " is on the clipboard as plain text.", "OK");
        });

    private void OnDeleteClicked(object? sender, EventArgs e)
        => SafeUi.Safely(this, async () =>
        {
            var record = HistoryStore.Find(_recordId);
            // A missing record, or one without a result, gets the generic warning.
            var confirmed = await DisplayAlertAsync("Delete this entry?",
                record?.HasResult == true
                    ? "The saved " + PromptNames.Result(record.IsSummary) + " will be lost. This cannot be undone."
                    : "This entry will be removed. This cannot be undone.",
                "Delete", "Cancel");

            if (!confirmed)
            {
                return;
            }

            // Nothing is removed unless the user confirms. The page then closes, because its
            // record no longer exists.
            HistoryStore.Remove(_recordId);
            await Navigation.PopAsync();
        });

    private void OnBackClicked(object? sender, EventArgs e)
        => SafeUi.Safely(this, () => Navigation.PopAsync());

    private void OnSavePdfClicked(object? sender, EventArgs e)
        => SafeUi.Safely(this, async () =>
        {
            await Task.CompletedTask;
        });

    /// <summary>
    /// Opens the system share sheet with the saved result. Available in every edition.
    /// </summary>
    private void OnShareClicked(object? sender, EventArgs e)
        => SafeUi.Safely(this, async () =>
        {
            var record = HistoryStore.Find(_recordId);
            if (record?.HasResult != true || string.IsNullOrWhiteSpace(record.Result))
            {
                return;
            }

            // The original caption is restored in finally, so the button comes back enabled even
            // if sharing throws.
            var label = ShareButton.Text;
            ShareButton.IsEnabled = false;
            ShareButton.Text = "Sharing...";
            try
            {
                await AnalysisExport.ShareAsync(record, Details(record));
            }
            finally
            {
                ShareButton.Text = label;
                ShareButton.IsEnabled = true;
            }
        });

    private void OnResultNavigated(object? sender, WebNavigatedEventArgs e)
        => SafeUi.Safely(this, async () =>
        {
            // No estimate here: every record has a fully typeset result, so measuring is enough and it can
            // only ever be as tall as the content.
            var raw = await ResultWebView.EvaluateJavaScriptAsync("document.body.scrollHeight");
            // The script result is parsed with the invariant culture so a value like "812.5" reads
            // correctly in any locale. If parsing fails, the height is left unchanged.
            if (!double.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out var height))
            {
                return;
            }

            if (height <= 0)
            {
                return;
            }

            // A fixed 24 is added to the measured height, so 800 becomes 824.
            ResultWebView.HeightRequest = height + 24;
        });

    /// <summary>
    /// Web links inside the result pane are handed to the system browser rather than navigated inside it.
    /// </summary>
    private void OnResultNavigating(object? sender, WebNavigatingEventArgs e)
    {
        // Relative or unparsable URLs are left for the web view to handle.
        if (!Uri.TryCreate(e.Url, UriKind.Absolute, out var target))
        {
            return;
        }

        // Schemes other than http and https keep navigating inside the view.
        if (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps)
        {
            return;
        }

        // The navigation is cancelled synchronously, before the launcher is asked to open the
        // link.
        e.Cancel = true;
        SafeUi.Safely(this, () => Launcher.Default.OpenAsync(target));
    }
}
