using Solvador.Host;
using Solvador.Models;
using Solvador.Services;

// The app keeps its state in statics, as one process on one device does, so tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Solvador.Tests;

/// <summary>
/// Starts the app on the stand-in device, against the YouTube stand-in, with its storage in a
/// folder of this test run.
/// </summary>
static class TestDevice
{
    static TestDevice()
    {
        Environment.SetEnvironmentVariable(Essentials.DataFolderVariable,
            Path.Combine(Path.GetTempPath(), "solvador-tests-" + Guid.NewGuid().ToString("N")));
        Environment.SetEnvironmentVariable("SOLVADOR_YOUTUBE_URL", YouTubeStandIn.Start().Address);
        Essentials.Install(_ => { });
    }

    /// <summary>Video with a hand-made English and an auto-generated Spanish track.</summary>
    public static readonly string Captioned = "https://youtu.be/Qm7xT2pLw9A";

    /// <summary>Video with no captions.</summary>
    public static readonly string Uncaptioned = "https://www.youtube.com/watch?v=Hn3kV8rZc5E";

    /// <summary>An answer as the analysis prompt asks for it, SOLVADOR line included.</summary>
    public const string Answer = """
        [SECTION] Overall impression
        The budget grew, but barely in real terms; the video says so plainly and fairly.
        [CAUTION] AI-generated. Can be wrong. Check the original before believing it.
        [SECTION] What was claimed, and does it hold up
        - [EXACT] Exact - the budget grew by 4% (00:04), see https://stats.example/budget
        - [CONTRADICTED] Contradicted - spending is out of control
        SOLVADOR: claims=2; corroborated=1; contradicted=1; fairness=INTACT; pressure=LOW; checkable=HIGH; confidence=MEDIUM
        """;

    /// <summary>The app started on a device with nothing stored: no history, no preferences,
    /// an empty clipboard.</summary>
    public static DeviceStandIn Fresh()
    {
        Preferences.Default.Clear();
        HistoryStore.Clear();
        Essentials.Clipboard.SetTextAsync(null);
        return Restart();
    }

    /// <summary>The app started again, keeping what the device stores.</summary>
    public static DeviceStandIn Restart()
    {
        var device = DeviceStandIn.Start();
        device.Execute("show");
        return device;
    }

    public static string ClipboardText => Essentials.Clipboard.GetTextAsync().Result ?? "";

    /// <summary>Runs the lines in turn and returns what the last one showed.</summary>
    public static string Run(this DeviceStandIn device, params string[] lines) =>
        lines.Aggregate("", (_, line) => device.Execute(line));

    /// <summary>A saved entry, as the Video page files one.</summary>
    public static AnalysisRecord Entry(string title, string? result = null, int minutesAgo = 0) =>
        HistoryRecorder.NewVideo(Captioned, false, "English") with
        {
            Title = title,
            Subtitle = "Civic Ledger",
            CreatedAt = DateTimeOffset.Now.AddMinutes(-minutesAgo),
            Result = result,
            Verdict = result is null ? null : ResultCapture.ReadVerdict(result),
        };
}
