using System.Text.RegularExpressions;

namespace Solvador;

/// <summary>
/// Reads the video id out of the forms a YouTube video link comes in.
/// </summary>
public static class YouTubeUrl
{
    /// <summary>
    /// watch?v= on the www, m. and music. hosts, youtu.be/, and the /shorts/, /embed/ and /live/
    /// paths. The id must be followed by nothing of its own alphabet, so a half-typed or
    /// over-long id is no id.
    /// </summary>
    static readonly Regex VideoLink = new(
        @"^(?:https?://)?(?:(?:www|m|music)\.)?(?:youtube\.com/(?:watch\?(?:[^#]*&)?v=|shorts/|embed/|live/)|youtu\.be/)([A-Za-z0-9_-]{11})(?![A-Za-z0-9_-])",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    /// <summary>The 11-character id of a whole video link, else null.</summary>
    public static string? ExtractVideoId(string? url)
    {
        if (string.IsNullOrWhiteSpace(url))
            return null;

        var match = VideoLink.Match(url.Trim());
        return match.Success ? match.Groups[1].Value : null;
    }

    /// <summary>The link as https://www.youtube.com/watch?v=ID, or null when it has no id.</summary>
    public static string? Canonicalize(string? url) =>
        ExtractVideoId(url) is { } id ? "https://www.youtube.com/watch?v=" + id : null;
}
