using System.Text.Json;
using Solvador.Models;

namespace Solvador;

/// <summary>
/// Keeps one pending analysis draft per page in the app preferences, so a
/// page can pick it up again when it is opened.
/// </summary>
internal sealed class OpenAnalysis
{
    /// <summary>
    /// These are the only page keys a draft can be stored under. The constructor rejects any other
    /// key, and ForgetAll clears exactly these.
    /// </summary>
    private static readonly string[] Pages = { "Video", "MultiVideo", "Text" };

    private readonly string _key;

    public OpenAnalysis(string pageKey)
    {
        // ForgetAll only clears the keys listed in Pages, so a page missing
        // from that list would keep its draft across launches.
        if (!Pages.Contains(pageKey))
            throw new ArgumentException($"'{pageKey}' no esta en OpenAnalysis.Pages, asi que no se descartaria al arrancar.", nameof(pageKey));
        _key = KeyFor(pageKey);
    }

    /// <summary>
    /// The prefix keeps drafts apart from other preferences. For example, "Text" is stored as
    /// "OpenAnalysis_Text".
    /// </summary>
    private static string KeyFor(string pageKey) => "OpenAnalysis_" + pageKey;

    /// <summary>Drop every pending draft at once.</summary>
    public static void ForgetAll()
    {
        foreach (var page in Pages)
            Preferences.Default.Remove(KeyFor(page));
    }

    /// <summary>The draft stored for this page, or null.</summary>
    public AnalysisRecord? Pending => FromJson(Preferences.Default.Get(_key, ""));

    /// <summary>Save the draft, so opening this page again brings it back.</summary>
    public void Open(AnalysisRecord draft) => Preferences.Default.Set(_key, ToJson(draft));

    /// <summary>Discard it, so the next visit starts clean.</summary>
    public void Forget() => Preferences.Default.Remove(_key);

    internal static string ToJson(AnalysisRecord draft) =>
        JsonSerializer.Serialize(draft, HistoryJsonContext.Default.AnalysisRecord);

    /// <summary>
    /// Null for anything that cannot become an analysis.
    /// </summary>
    internal static AnalysisRecord? FromJson(string? json)
    {
        // A missing preference comes back as the "" default passed by Pending, so blank means no
        // draft.
        if (string.IsNullOrWhiteSpace(json))
            return null;
        try
        {
            // A stored JSON null literal also yields null here.
            return JsonSerializer.Deserialize(json, HistoryJsonContext.Default.AnalysisRecord);
        }
        catch (JsonException)
        {
            // Corrupt or incompatible stored JSON counts as no draft, so opening the page does not
            // throw.
            return null;
        }
    }
}
