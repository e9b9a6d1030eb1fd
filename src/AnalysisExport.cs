using Solvador.Models;
using Solvador.Services;

namespace Solvador;

/// <summary>
/// Sends a saved answer to another app through the system share sheet.
/// </summary>
internal static class AnalysisExport
{
    /// <summary>
    /// The title, the details line, the video link(s), then the answer without its machine line,
    /// which is meant for the app and means nothing to the person it is shared with.
    /// </summary>
    public static Task ShareAsync(AnalysisRecord record, string details)
    {
        var answer = (record.Result ?? "").Split('\n').Where(line => !ResultCapture.IsMachineLine(line));
        var text = string.Join("\n", new[] { record.Title, details }.Concat(record.Urls).Append("").Concat(answer));
        return Share.Default.RequestAsync(new ShareTextRequest { Title = record.Title, Text = text.TrimEnd() });
    }
}
