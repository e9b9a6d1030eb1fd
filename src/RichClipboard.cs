namespace Solvador;

/// <summary>
/// Puts a saved answer on the clipboard.
/// </summary>
internal static class RichClipboard
{
    /// <summary>
    /// Returns whether the formatted version went with the plain text. MAUI's clipboard carries
    /// text only, so it never does, and the page says the answer was copied as plain text.
    /// </summary>
    public static async Task<bool> SetAsync(string html, string plainText)
    {
        await Clipboard.Default.SetTextAsync(plainText);
        return false;
    }
}
