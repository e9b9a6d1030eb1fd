namespace Solvador.Models;

/// <summary>
/// What the preview shows of a video.
/// </summary>
/// <param name="DurationText">"4:05" or "1:02:03"; empty when the length is unknown.</param>
public sealed record VideoInfo(string VideoId, string Title, string ChannelName, string DurationText)
{
    /// <summary>YouTube's medium (320×180) thumbnail, which every video has.</summary>
    public static string ThumbnailUrlFor(string videoId) => $"https://i.ytimg.com/vi/{videoId}/mqdefault.jpg";
}
