using Solvador.Models;

namespace Solvador.Services;

/// <summary>
/// Makes history entries and keeps the history within the edition's cap.
/// </summary>
public static class HistoryRecorder
{
    /// <summary>
    /// The draft the Video page keeps open while the user takes the prompt to an AI. Nothing is
    /// saved until the answer comes back.
    /// </summary>
    public static AnalysisRecord NewVideo(string videoUrl, bool isSummary, string language)
    {
        // The preview has usually looked the video up already; without it the link stands in.
        var info = VideoInfoService.Cached(YouTubeUrl.ExtractVideoId(videoUrl));
        return new AnalysisRecord
        {
            Id = AnalysisRecord.NewId(),
            CreatedAt = DateTimeOffset.Now,
            Kind = AnalysisKind.Video,
            IsSummary = isSummary,
            Language = language,
            Urls = new[] { videoUrl },
            Title = info?.Title ?? videoUrl,
            Subtitle = info?.ChannelName,
        };
    }

    /// <summary>True when one more entry fits; a null cap always has room.</summary>
    public static bool HasRoom(int? max) => max is not int limit || HistoryStore.Records.Count < limit;

    /// <summary>How many of the oldest entries must go for one more to fit under the cap.</summary>
    public static int ExcessFor(int limit) => Math.Max(0, HistoryStore.Records.Count - limit + 1);

    /// <summary>Removes the oldest entries, as many as ExcessFor says.</summary>
    public static void MakeRoom(int limit)
    {
        // Records is newest first, so the oldest are at its end.
        foreach (var record in HistoryStore.Records.TakeLast(ExcessFor(limit)).ToList())
            HistoryStore.Remove(record.Id);
    }

    /// <summary>Adds the record when there is room; false when the cap refuses it.</summary>
    public static bool Save(AnalysisRecord record, int? limit)
    {
        if (!HasRoom(limit))
            return false;

        HistoryStore.Add(record);
        return true;
    }
}
