/*
 * Drives each job of the Free edition end to end through TestDevice commands, then checks the
 * screen text that comes back, the clipboard, Preferences, HistoryStore and ShareReceiver. Each
 * test begins with Fresh(), which gives it a device with empty state. Run sends several commands
 * and returns a screen; Execute sends one. Restart() builds a new device over the same stored
 * state, which is how the tests check that something is kept or dropped at launch. Captioned,
 * Uncaptioned, Answer, Entry and ClipboardText come from the statically imported TestDevice.
 */
using Solvador.Services;
using static Solvador.Tests.TestDevice;

namespace Solvador.Tests;

/// <summary>
/// Each job of the Free edition, run through the app's own pages on the stand-in device.
/// </summary>
public class JobTests
{
    [Fact]
    public void Start_OpensTheFourTabsAndDropsDrafts()
    {
        Fresh();
        // Leaves a draft under the OpenAnalysis_Video key, as if the app had closed mid-job, so
        // the test can check that launch throws it away.
        Preferences.Default.Set("OpenAnalysis_Video", OpenAnalysis.ToJson(Entry("left over")));

        // The draft is stored before Restart, so the start-up path is what has to remove it, not
        // Fresh.
        var screen = Restart().Execute("show");

        // Square brackets mark the selected tab, so this proves the app starts on Home with
        // exactly these four tabs.
        Assert.Contains("Tabs: [Home]  Video  History  Help", screen);
        Assert.Contains("Review a video", screen);
        Assert.False(Preferences.Default.ContainsKey("OpenAnalysis_Video"));
    }

    [Fact]
    public void ResponseLanguage_IsKeptAndUsedByThePrompts()
    {
        // The language is picked on the first device and read back on a restarted one, so the
        // choice must persist in storage.
        Fresh().Run("pick 1 Spanish");

        var device = Restart();
        Assert.Contains("[picker] Spanish", device.Execute("show"));
        device.Run("tab Video", "type 2 " + Captioned, "tap Quick Summary");
        // The prompt generator reads the same saved setting, so the chosen language ends up as an
        // instruction in the copied prompt.
        Assert.Contains("Write your entire response in Spanish", ClipboardText);
    }

    [Fact]
    public void HomeCard_OpensTheVideoTab()
    {
        var screen = Fresh().Run("tap Review a video");

        Assert.Contains("Tabs: Home  [Video]", screen);
        Assert.Contains("(Full Analysis)", screen);
    }

    [Fact]
    public void VideoLink_ShowsAPreviewAndIsKept()
    {
        var device = Fresh();
        // This link carries an extra time parameter, and it must still resolve to a preview with
        // title, channel and duration.
        var screen = device.Run("tab Video", "type 2 https://www.youtube.com/watch?v=Wb6yJ1sNf4U&t=5");
        Assert.Contains("Three claims about sleep, checked", screen);
        Assert.Contains("Lab Notes · 1:02:03", screen);

        // An id one character shorter gives no preview, so the preview from the last step must go
        // away when the text changes.
        Assert.DoesNotContain("Three claims", device.Run("type 2 https://www.youtube.com/watch?v=Wb6yJ1sNf4"));

        device.Run("type 2 " + Captioned);
        // The field text is written to storage as it is typed and is restored on the Video tab
        // after a restart.
        Assert.Contains("[text field] " + Captioned, Restart().Run("tab Video"));
    }

    [Fact]
    public void SearchYouTube_OpensTheResultsPage()
    {
        var device = Fresh();
        Assert.Contains("-- Search YouTube --", device.Run("tab Video", "tap youtube.png"));

        // The search dialog treats the typed words as its input and opens the results page with
        // the space percent-encoded.
        Assert.Contains(">> opened https://www.youtube.com/results?search_query=fact%20checks", device.Execute("fact checks"));
    }

    [Fact]
    public void Prompt_RefusesBadLinksAndAsksAboutUnknownVideos()
    {
        var device = Fresh();
        // Bad input is checked in order: first an empty field, then a link that is not a video,
        // each shown in its own dialog that is dismissed with OK.
        Assert.Contains("-- Video URL required --", device.Run("tab Video", "tap Full Analysis"));
        Assert.Contains("-- Not a video link --", device.Run("OK", "type 2 https://example.com/clip", "tap Full Analysis"));

        Assert.Contains("-- Video not found --", device.Run("OK", "type 2 https://youtu.be/zzzzzzzzzzz", "tap Full Analysis"));
        // Cancelling the unknown-video dialog must not produce a prompt.
        Assert.DoesNotContain("prompt copied", device.Execute("Cancel"));
        device.Run("tap Full Analysis", "Generate");
        // Choosing Generate copies a prompt anyway, and the short link has been rewritten in the
        // long watch-page form.
        Assert.Contains("Video URL: https://www.youtube.com/watch?v=zzzzzzzzzzz", ClipboardText);
    }

    [Fact]
    public void Prompt_CarriesTheTranscriptAndOffersTheAIs()
    {
        var device = Fresh();
        var screen = device.Run("tab Video", "type 2 " + Captioned, "tap Full Analysis");

        Assert.Contains("✓  Full Analysis prompt copied", screen);
        Assert.Contains("Analyzing the Spanish transcript (auto-generated from the audio).", screen);
        Assert.Contains("claude.png", screen);
        // The transcript text goes into the prompt, each caption line ending with a newline.
        Assert.Contains("este año creció un cuatro por ciento según el instituto de estadística\n", ClipboardText);
        // The prompt asks for a machine-readable SOLVADOR line, which the saving steps later use
        // to summarize the answer.
        Assert.Contains("SOLVADOR: claims=N", ClipboardText);

        // For the uncaptioned video with Quick Summary, the offered AIs change (Gemini appears,
        // Claude does not) and the prompt has no transcript section.
        screen = device.Run("type 2 " + Uncaptioned, "tap Quick Summary");
        Assert.Contains("✓  Quick Summary prompt copied", screen);
        Assert.Contains("gemini.png", screen);
        Assert.DoesNotContain("claude.png", screen);
        Assert.DoesNotContain("YOUTUBE TRANSCRIPT", ClipboardText);
    }

    [Fact]
    public void PromptButtons_CopyTheEditedPromptAndOpenTheAIs()
    {
        var device = Fresh();
        device.Run("tab Video", "type 2 " + Captioned, "tap Full Analysis");
        // Show prompt turns the button into Hide prompt and shows the prompt in an editor.
        var screen = device.Execute("tap Show prompt");
        Assert.Contains("(Hide prompt ▾)", screen);
        Assert.Contains("[editor]", screen);

        // Field 11 is the editor. The clipboard is then overwritten so the next check proves Copy
        // prompt takes the edited text, not the text copied earlier.
        device.Run("type 11 my own prompt", "clip something else");
        Assert.Contains("-- Prompt copied --", device.Execute("tap Copy prompt"));
        Assert.Equal("my own prompt", ClipboardText);

        // The clipboard is overwritten again, so opening an AI must itself put the edited prompt
        // back on the clipboard before it opens the site.
        device.Run("OK", "clip something else");
        Assert.Contains(">> opened https://chatgpt.com", device.Execute("tap chatgpt.png"));
        Assert.Equal("my own prompt", ClipboardText);
        Assert.Contains(">> opened https://claude.ai", device.Execute("tap claude.png"));
        Assert.Contains(">> opened https://gemini.google.com", device.Execute("tap gemini.png"));
        Assert.DoesNotContain("[editor]", device.Execute("tap Hide prompt"));
    }

    [Fact]
    public void SaveTheAnswer_MakesRoomInAFullHistoryAndOpensTheEntry()
    {
        var device = Fresh();
        // Fills history to the Free limit of 30. The loop counts down, so the first entry added,
        // "old 30", is the oldest.
        for (var i = 30; i >= 1; i--)
            HistoryStore.Add(Entry("old " + i, minutesAgo: i));

        device.Run("tab Video", "type 2 " + Captioned, "tap Full Analysis");
        // Straight after generation the clipboard still holds the prompt, and it is refused as an
        // answer.
        Assert.Contains("-- That is still the prompt --", device.Execute("tap Save the answer"));

        var sheet = device.Run("OK", "clip " + Answer, "tap Save the answer");
        Assert.Contains("Solvador Free keeps up to 30 analyses", sheet);
        // Choosing to delete the oldest entry makes room, and the save then goes ahead at once.
        var saved = device.Execute("Delete the oldest entry");
        Assert.Contains("-- Answer saved --", saved);
        // The summary is built from the SOLVADOR line in Answer: claim counts plus pressure and
        // fairness.
        Assert.Contains("1 of 2 claims corroborated, 1 contradicted by sources, pressure low, fairness high", saved);

        var entry = device.Execute("OK");
        Assert.Contains("== Saved analysis ==", entry);
        Assert.Contains("How city budgets really grow", entry);
        // The count stays at 30 because one entry went out and one came in, and the one removed is
        // "old 30".
        Assert.Equal(30, HistoryStore.Records.Count);
        Assert.DoesNotContain(HistoryStore.Records, r => r.Title == "old 30");
    }

    [Fact]
    public void History_ListsDeletesAndClears()
    {
        var device = Fresh();
        HistoryStore.Add(Entry("First video", minutesAgo: 90));
        HistoryStore.Add(Entry("Second video", Answer, minutesAgo: 5));

        var list = device.Run("tab History");
        // An entry with an answer shows its claim counts and pressure; one without shows that it
        // is waiting. Times are relative, so 90 minutes is shown as 1 hour.
        Assert.Contains("▶  Second video · Civic Ledger  ·  5 minutes ago · 1 of 2 corroborated · 1 contradicted · Pressure: low", list);
        Assert.Contains("▶  First video · Civic Ledger  ·  1 hour ago · Waiting for the answer", list);

        // The ✕ tapped belongs to Second video, since the Delete that follows is what removes it.
        Assert.Contains("The saved analysis will be lost", device.Execute("tap ✕"));
        Assert.DoesNotContain("Second video", device.Execute("Delete"));
        // After one deletion the clear prompt counts the one remaining entry.
        Assert.Contains("All 1 entries will be removed.", device.Execute("tap Clear history"));
        Assert.Contains("Nothing saved yet", device.Execute("Clear"));
        Assert.Empty(HistoryStore.Records);
    }

    [Fact]
    public void SavedEntry_ShowsCopiesSharesAndDeletesTheAnswer()
    {
        var device = Fresh();
        HistoryStore.Add(Entry("Budget video", Answer));

        var entry = device.Run("tab History", "tap Budget video");
        Assert.Contains("1 of 2 corroborated", entry);
        // Each verdict line is shown with its colour in braces.
        Assert.Contains("- Contradicted - spending is out of control  {#A03030}", entry);
        // The SOLVADOR line is for parsing only and is never shown.
        Assert.DoesNotContain("SOLVADOR", entry);
        Assert.Contains(">> opened " + Captioned, device.Execute("tap Open the video"));
        Assert.Contains(">> opened https://stats.example/budget", device.Execute("tap https://stats.example/budget"));

        Assert.Contains("Analysis is on the clipboard as plain text.", device.Execute("tap Copy the analysis"));
        // Copy puts the answer on the clipboard unchanged.
        Assert.Equal(Answer, ClipboardText);

        var shared = device.Run("OK", "tap Share");
        Assert.Contains(">> share sheet \"Budget video\":", shared);
        Assert.Contains(Captioned, shared);
        // The shared text uses the entry title, includes the video link and leaves out the
        // SOLVADOR line.
        Assert.DoesNotContain("SOLVADOR:", shared);

        device.Run("tap Delete this entry", "Delete");
        Assert.Empty(HistoryStore.Records);
        // After the entry is deleted, the History page is shown again.
        Assert.Contains("== History ==", device.Execute("show"));
    }

    [Fact]
    public void SavedEntry_WithoutAnAnswerTakesOneFromTheClipboard()
    {
        var device = Fresh();
        HistoryStore.Add(Entry("Pending video"));

        Assert.Contains("No analysis saved for this one yet.", device.Run("tab History", "tap Pending video"));
        // Fresh leaves the clipboard empty, so saving stops with a dialog here.
        Assert.Contains("-- Clipboard empty --", device.Execute("tap Save the answer"));

        Assert.Contains("-- Answer saved --", device.Run("OK", "clip " + Answer, "tap Save the answer"));
        Assert.Contains("## What was claimed, and does it hold up", device.Execute("OK"));
        // The answer is stored unchanged on the only record.
        Assert.Equal(Answer, HistoryStore.Records[0].Result);
    }

    [Fact]
    public void Help_OpensEachPageWithItsLinks()
    {
        var device = Fresh();
        device.Run("tab Help", "tap Getting Started");
        // Help links come from the SolvadorEdition constants, so these checks follow whatever they
        // hold.
        Assert.Contains(">> opened " + SolvadorEdition.TutorialUrl, device.Execute("tap Watch Tutorial"));
        Assert.Contains("Frequently asked questions", device.Execute("tap Back"));
        Assert.Contains("== FAQ ==", device.Execute("tap FAQ"));
        device.Run("tap Back", "tap License Agreement");
        Assert.Contains(">> opened " + SolvadorEdition.LicenseUrl, device.Execute("tap Read the full License Agreement"));
        device.Run("tap Back");
        Assert.Contains("== Privacy & Data ==", device.Execute("tap Privacy"));
        device.Run("tap Back", "tap Contact");
        Assert.Contains(">> opened mailto:contact@vendor.example", device.Execute("tap contact@vendor.example"));
        device.Run("tap Back");
        Assert.Contains("Version 1.0", device.Execute("tap About"));
        Assert.Contains("== Help ==", device.Execute("tap Back"));
    }

    [Fact]
    public void SharedLink_OpensTheVideoTabWithIt()
    {
        // The link is kept as it was shared, escapes and all.
        var screen = Fresh().Run("share https://youtu.be/Wb6yJ1sNf4U?si=a%2Bb");

        Assert.Contains("Tabs: Home  [Video]", screen);
        Assert.Contains("[text field] https://youtu.be/Wb6yJ1sNf4U?si=a%2Bb", screen);
        // Handling the share clears the pending slot so it is not delivered twice.
        Assert.Null(ShareReceiver.PendingSharedText);

        // A share that starts the app arrives before the app is there to hear it.
        ShareReceiver.PendingSharedText = Uncaptioned;
        // A share left pending before Restart is picked up at launch and placed in the Video
        // field.
        Assert.Contains("[text field] " + Uncaptioned, Restart().Execute("show"));
        Assert.Null(ShareReceiver.PendingSharedText);
    }
}
