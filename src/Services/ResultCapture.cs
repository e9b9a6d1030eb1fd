using Solvador.Models;

namespace Solvador.Services;

/// <summary>
/// Turns the AI's answer on the clipboard into a saved history entry, reading its verdict from the
/// SOLVADOR line that PromptBuilder's OUTPUT FORMAT asks for.
/// </summary>
public static class ResultCapture
{
    /// <summary>
    /// A real answer runs to paragraphs; anything shorter is a stray copy, not a reply.
    /// </summary>
    public const int MinimumAnswerLength = 200;

    const string MachineLinePrefix = "SOLVADOR:";

    // The band words the prompt lists for each key. Fairness and pressure run in opposite
    // directions, which VerdictView's colours already account for.
    static readonly Dictionary<string, Band> FairnessBands = new(StringComparer.OrdinalIgnoreCase)
    {
        ["INTACT"] = Band.High, ["MINOR"] = Band.Medium, ["SIGNIFICANT"] = Band.Low, ["SEVERE"] = Band.None,
    };

    static readonly Dictionary<string, Band> PressureBands = new(StringComparer.OrdinalIgnoreCase)
    {
        ["NONE"] = Band.None, ["LOW"] = Band.Low, ["NOTABLE"] = Band.Medium, ["INTENSE"] = Band.High,
    };

    static readonly Dictionary<string, Band> LevelBands = new(StringComparer.OrdinalIgnoreCase)
    {
        ["HIGH"] = Band.High, ["MEDIUM"] = Band.Medium, ["LOW"] = Band.Low, ["NONE"] = Band.None,
    };

    /// <summary>Why the clipboard cannot be the answer, or null when it can.</summary>
    public static CaptureOutcome? Reject(string? clipboard, string? generatedPrompt)
    {
        if (string.IsNullOrWhiteSpace(clipboard))
            return new CaptureOutcome(CaptureStatus.Empty, null);

        var answer = clipboard.Trim();
        // Without a prompt (a saved entry's page has none) there is nothing to compare with.
        if (!string.IsNullOrWhiteSpace(generatedPrompt) && answer == generatedPrompt.Trim())
            return new CaptureOutcome(CaptureStatus.StillThePrompt, null);

        if (answer.Length < MinimumAnswerLength)
            return new CaptureOutcome(CaptureStatus.TooShort, null);

        return null;
    }

    /// <summary>The draft with the answer attached.</summary>
    public static AnalysisRecord Answer(AnalysisRecord draft, string clipboard)
    {
        var result = clipboard.Trim();
        return draft with
        {
            Result = result,
            ResultSavedAt = DateTimeOffset.Now,
            // The summary's format asks for no machine line.
            Verdict = draft.IsSummary ? null : ReadVerdict(result),
        };
    }

    /// <summary>How a saved record is reported to the user.</summary>
    public static CaptureOutcome OutcomeOf(AnalysisRecord saved) =>
        saved.Verdict is not null || saved.IsSummary
            ? new CaptureOutcome(CaptureStatus.Saved, saved.Verdict)
            : new CaptureOutcome(CaptureStatus.SavedWithoutVerdict, null);

    /// <summary>Attaches the clipboard's answer to an entry already in the history.</summary>
    public static CaptureOutcome Apply(string recordId, string? clipboard, string? generatedPrompt)
    {
        if (HistoryStore.Find(recordId) is not { } record)
            return new CaptureOutcome(CaptureStatus.RecordGone, null);

        if (Reject(clipboard, generatedPrompt) is { } rejection)
            return rejection;

        var saved = Answer(record, clipboard!);
        HistoryStore.Replace(saved);
        return OutcomeOf(saved);
    }

    /// <summary>True for the SOLVADOR line, which is read by the app and never shown.</summary>
    public static bool IsMachineLine(string line) =>
        line.TrimStart().StartsWith(MachineLinePrefix, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// The verdict from the last SOLVADOR line, or null when there is none or nothing in it can be
    /// read. A value that is not one the prompt lists leaves its field out.
    /// </summary>
    public static Verdict? ReadVerdict(string answer)
    {
        var line = answer.Split('\n').LastOrDefault(IsMachineLine);
        if (line is null)
            return null;

        var verdict = new Verdict();
        var read = false;
        foreach (var pair in line.Trim()[MachineLinePrefix.Length..].Split(';'))
        {
            var parts = pair.Split('=', 2);
            if (parts.Length != 2)
                continue;

            var value = parts[1].Trim();
            var count = int.TryParse(value, out var n) && n >= 0 ? n : (int?)null;
            Verdict? next = parts[0].Trim().ToLowerInvariant() switch
            {
                "claims" when count is not null => verdict with { Claims = count },
                "corroborated" when count is not null => verdict with { Corroborated = count },
                "contradicted" when count is not null => verdict with { Contradicted = count },
                "fairness" when FairnessBands.TryGetValue(value, out var band) => verdict with { Fairness = band },
                "pressure" when PressureBands.TryGetValue(value, out var band) => verdict with { Pressure = band },
                "checkable" when LevelBands.TryGetValue(value, out var band) => verdict with { Checkable = band },
                "confidence" when LevelBands.TryGetValue(value, out var band) => verdict with { Confidence = band },
                _ => null,
            };
            if (next is not null)
            {
                verdict = next;
                read = true;
            }
        }

        return read ? verdict : null;
    }
}
