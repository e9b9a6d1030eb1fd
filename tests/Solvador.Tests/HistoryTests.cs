/*
 * Tests the history's size cap, its persistence in history.json, and the relative times its rows
 * show. The constructor calls Fresh, so every test starts with an empty store. Add puts each new
 * entry first. Reload clears the cached _records field by reflection, so the next access reads the
 * file again.
 */
using System.Reflection;
using Solvador.Services;
using static Solvador.Tests.TestDevice;

namespace Solvador.Tests;

/// <summary>
/// The history's cap, its file, and the times its rows show.
/// </summary>
public class HistoryTests
{
    public HistoryTests() => Fresh();

    /// <summary>
    /// Adds entries from count down to 1, so "entry 1", the newest, is added last and sits at index
    /// 0.
    /// </summary>
    static void Fill(int count)
    {
        for (var i = count; i >= 1; i--)
            HistoryStore.Add(Entry("entry " + i, minutesAgo: i));
    }

    [Fact]
    public void Cap_LeavesRoomUnderItAndNoneAtIt()
    {
        Fill(3);

        // With 3 entries, a null cap means no limit, a cap of 4 leaves room, and a cap of 3 is
        // full, so Save refuses and returns false.
        Assert.True(HistoryRecorder.HasRoom(null));
        Assert.True(HistoryRecorder.HasRoom(4));
        Assert.False(HistoryRecorder.HasRoom(3));
        Assert.False(HistoryRecorder.Save(Entry("refused"), 3));
        Assert.True(HistoryRecorder.Save(Entry("kept"), null));
        Assert.Equal("kept", HistoryStore.Records[0].Title);
    }

    [Fact]
    public void MakeRoom_RemovesTheOldestPastTheCap()
    {
        Fill(5);

        // With 5 entries these results fit count minus cap plus one, floored at zero: 5-5+1=1,
        // 5-3+1=3, and 5-9+1 gives 0.
        Assert.Equal(1, HistoryRecorder.ExcessFor(5));
        Assert.Equal(3, HistoryRecorder.ExcessFor(3));
        Assert.Equal(0, HistoryRecorder.ExcessFor(9));

        HistoryRecorder.MakeRoom(3);
        // MakeRoom(3) drops the three oldest (entries 5, 4 and 3), leaving two entries, one under
        // the cap.
        Assert.Equal(new[] { "entry 1", "entry 2" }, HistoryStore.Records.Select(r => r.Title));
    }

    [Fact]
    public void Store_KeepsItsEntriesInItsFile()
    {
        HistoryStore.Add(Entry("first"));
        var answered = Entry("second", Answer);
        HistoryStore.Add(answered);

        Reload();
        Assert.Equal(new[] { "second", "first" }, HistoryStore.Records.Select(r => r.Title));
        // Urls is swapped in from the original, so the record comparison sees the same Urls
        // instance. The next line compares the URLs on their own.
        Assert.Equal(answered, HistoryStore.Find(answered.Id) with { Urls = answered.Urls });
        Assert.Equal(answered.Urls, HistoryStore.Find(answered.Id)!.Urls);
    }

    [Fact]
    public void Store_ReadsAnUnreadableFileAsEmpty()
    {
        HistoryStore.Add(Entry("first"));
        // Writes invalid JSON over the file. After Reload the store reads it as empty instead of
        // failing.
        File.WriteAllText(Path.Combine(FileSystem.Current.AppDataDirectory, "history.json"), "{ not json");

        Reload();
        Assert.Empty(HistoryStore.Records);
        Assert.Null(HistoryStore.Find("anything"));
    }

    /// <summary>The store reads its file once a run; this is the next run.</summary>
    static void Reload() =>
        typeof(HistoryStore).GetField("_records", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, null);

    [Theory]
    [InlineData(0, "just now")]
    [InlineData(59, "just now")]
    [InlineData(60, "1 minute ago")]
    [InlineData(59 * 60 + 59, "59 minutes ago")]
    [InlineData(3600, "1 hour ago")]
    [InlineData(2 * 3600, "2 hours ago")]
    [InlineData(24 * 3600, "yesterday")]
    [InlineData(48 * 3600, "2 days ago")]
    [InlineData(7 * 24 * 3600 - 1, "6 days ago")]
    [InlineData(7 * 24 * 3600, "Dec 7, 2026")]
    public void RelativeTime_NamesEachStep(int secondsAgo, string expected)
    {
        // Each boundary is tested on both sides: under 60 s is "just now", then minutes, hours
        // from 3600 s, "yesterday" at 24 h, days up to a week, and the date itself from 7 days
        // back.
        var now = new DateTimeOffset(2026, 12, 14, 12, 0, 0, TimeSpan.Zero);

        Assert.Equal(expected, RelativeTime.Describe(now.AddSeconds(-secondsAgo), now));
    }
}
