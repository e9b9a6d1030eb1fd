using System.Collections.Concurrent;
using Solvador.Models;

namespace Solvador.Services;

/// <summary>
/// Looks up a video's title, channel and length, once per video: a video seen before is answered
/// from memory, which spares YouTube's request allowance while a link is being typed.
/// </summary>
public static class VideoInfoService
{
    static readonly ConcurrentDictionary<string, VideoInfo> _cache = new();

    /// <summary>What was looked up before for this id, else null.</summary>
    public static VideoInfo? Cached(string? videoId) =>
        videoId is not null && _cache.TryGetValue(videoId, out var info) ? info : null;

    /// <summary>
    /// The video's details, or null when the link has no video id or the lookup fails for any
    /// reason; the page then asks the user rather than refusing.
    /// </summary>
    public static async Task<VideoInfo?> GetAsync(string url)
    {
        if (YouTubeUrl.ExtractVideoId(url) is not { } videoId)
            return null;

        if (Cached(videoId) is { } cached)
            return cached;

        try
        {
            var video = await YoutubeService.Client.Videos.GetAsync(videoId);
            return _cache[videoId] = new VideoInfo(videoId, video.Title, video.Author.ChannelTitle, DurationText(video.Duration));
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>"4:05" or "1:02:03"; empty for a live stream or an unknown length.</summary>
    static string DurationText(TimeSpan? duration) => duration switch
    {
        null => "",
        { TotalHours: >= 1 } d => $"{(int)d.TotalHours}:{d.Minutes:00}:{d.Seconds:00}",
        { } d => $"{d.Minutes}:{d.Seconds:00}",
    };
}
