using Microsoft.Maui.Controls.Xaml;
using Solvador.Controls;
using Solvador.Models;
using Solvador.Services;

namespace Solvador;

[XamlCompilation(XamlCompilationOptions.Compile)]
[QueryProperty(nameof(VideoUrl), "videoUrl")]
public partial class VideoAnalysisPage : ContentPage
{
    // Which field holds the last URL typed, stored across app restarts.
    const string LastVideoUrlKey = "LastVideoUrl";

    /// <summary>
    /// Stays false until the constructor has pre-filled the field, so the TextChanged raised by
    /// that pre-fill does not clear a result that was never built.
    /// </summary>
    bool _loaded;

    // The video whose details are on screen; when the typed URL changes to a different
    // video, what is on screen is reset rather than re-fetched, to conserve YouTube's
    // request allowance.
    string? _previewVideoId;

    // The response language the user set in Settings; English is the default.
    const string ResponseLanguageKey = "ResponseLanguage";
    const string DefaultLanguage = "English";

    // A video's summary is kept to about this many words.
    const int SummaryMaxWords = 400;

    readonly OpenAnalysis _open = new("Video");

    public VideoAnalysisPage()
    {
        InitializeComponent();

        // Pre-fill the last typed URL from storage; changing the field afterwards saves
        // the new one.
        VideoUrlEntry.Text = Preferences.Default.Get(LastVideoUrlKey, "");
        // Set only after the pre-fill, so the TextChanged raised by assigning the stored URL above
        // reaches OnVideoChanged while the flag is still false.
        _loaded = true;
    }

    void OnSearchYouTubeClicked(object? sender, EventArgs e) => SafeUi.Safely(this, async () =>
    {
        var query = await DisplayPromptAsync("Search YouTube", "What do you want to search for?",
                "OK", "Cancel");
        if (string.IsNullOrWhiteSpace(query))
            return;

        var encoded = Uri.EscapeDataString(query);
        await Launcher.Default.OpenAsync($"https://www.youtube.com/results?search_query={encoded}");
    });

    void OnVideoUrlTextChanged(object? sender, TextChangedEventArgs e)
    {
        // Remember the typed URL so it is there next time the page opens.
        Preferences.Default.Set(LastVideoUrlKey, e.NewTextValue ?? "");

        // The preview follows the field as it is typed, and only once it holds a valid
        // video: a half-typed link has none yet.
        UpdatePreview(e.NewTextValue);
    }

    /// <summary>Shows the typed link's video, or hides the preview when the link is not a
    /// whole video.</summary>
    void UpdatePreview(string? url)
    {
        var videoId = YouTubeUrl.ExtractVideoId(url);
        if (videoId is null)
        {
            // Only clears the result when a video had been on screen; an empty or half-typed field
            // from the start leaves any result alone.
            if (_previewVideoId is not null)
                OnVideoChanged(); // an earlier video was on screen: its result goes with it

            _previewVideoId = null;
            VideoPreview.Reset();
            VideoPreviewBorder.IsVisible = false;
            return;
        }

        // Typing that keeps the same video id, such as extra query parameters, neither clears the
        // result nor fetches again.
        if (videoId == _previewVideoId)
            return; // this video is already on screen; do not re-fetch it

        // Cleared before _previewVideoId changes, so the earlier video's prompt never stays under
        // the new video's preview.
        OnVideoChanged();
        _previewVideoId = videoId;
        // The null-forgiving operator holds because ExtractVideoId returned an id, which it does
        // not do for a null URL here.
        VideoPreview.Show(url!);
        VideoPreviewBorder.IsVisible = true;

        // Whatever has already been looked up shows at once; only videos not seen before
        // cost any time.
        if (VideoInfoService.Cached(videoId) is { } cached)
        {
            VideoPreview.Fill(cached);
            return;
        }

        // Runs without being awaited, so UpdatePreview returns before the lookup finishes and
        // later keystrokes can change _previewVideoId meanwhile.
        SafeUi.Safely(this, async () =>
        {
            // Fetched with the raw field text rather than the id; the reply's own VideoId is what
            // is compared below.
            var info = await VideoInfoService.GetAsync(url!);

            // The field may have moved on while YouTube replied.
            if (info is null || _previewVideoId != info.VideoId)
                return;

            VideoPreview.Fill(info);
        });
    }

    /// <summary>Clears the result, since the finished prompt belonged to the earlier URL.
    /// Skipped while the page is still being restored from storage.</summary>
    void OnVideoChanged()
    {
        if (!_loaded)
            return;

        ClearResult();
    }

    // Set when the page is opened with a videoUrl query parameter.
    public string? VideoUrl
    {
        set
        {
            // Shell has already unescaped the query value, so it goes into the field as it is, and
            // setting the field runs the same preview path as typing.
            var url = value ?? "";
            VideoUrlEntry.Text = url;
        }
    }

    /// <summary>
    /// Builds the short summary prompt from the video's transcript.
    /// </summary>
    void OnSummarizeClicked(object? sender, EventArgs e) => SafeUi.Safely(this, async () =>
    {
        if (await ValidatedVideoUrlAsync() is not { } videoUrl)
            return;

        var responseLanguage = Preferences.Default.Get(ResponseLanguageKey, DefaultLanguage);
        // Fixed per handler: this one always builds the summary and records it as one, so the
        // other branch of the choice below is never taken here.
        const bool isSummary = true;
        SummaryButton.IsEnabled = false;
        SummaryButton.Text = "Fetching transcript…";
        Transcript? transcription;
        // Only a result marked Found yields the transcript; any other outcome goes on
        // as a null transcript, which still builds a prompt rather than stopping.
        try { transcription = (await YoutubeService.GetVideoTranscription(videoUrl)) is { Found: true, Transcript: var fetched } ? fetched : null; }
        finally { SummaryButton.IsEnabled = true; SummaryButton.Text = "Quick Summary"; }

        // The blank-line removal runs before the prompt is built, so the prompt below gets the
        // compacted transcript.
        transcription = WithoutEmptyLines(transcription);

        // Auto-generated captions often carry a blank line wherever the voice pauses. The
        // prompt keeps one transcript line per line, so those blanks are taken out.
        var prompt = isSummary
            ? PromptBuilder.BuildVideoSummary(videoUrl, transcription, responseLanguage, SummaryMaxWords)
            : PromptBuilder.BuildVideo(videoUrl, transcription, responseLanguage);

        await Clipboard.Default.SetTextAsync(prompt);
        OpenAndShow(prompt, videoUrl, isSummary, responseLanguage, transcription);
    });

    /// <summary>
    /// Builds the full analysis prompt from the video's transcript.
    /// </summary>
    void OnFullAnalysisClicked(object? sender, EventArgs e) => SafeUi.Safely(this, async () =>
    {
        if (await ValidatedVideoUrlAsync() is not { } videoUrl)
            return;

        var responseLanguage = Preferences.Default.Get(ResponseLanguageKey, DefaultLanguage);
        // Fixed to false here, so this handler always builds the full analysis prompt.
        const bool isSummary = false;
        AnalysisButton.IsEnabled = false;
        AnalysisButton.Text = "Fetching transcript…";
        Transcript? transcription;
        // Same as the summary path: a failed fetch leaves the transcript null, and the finally
        // block restores the button even when the fetch throws.
        try { transcription = (await YoutubeService.GetVideoTranscription(videoUrl)) is { Found: true, Transcript: var fetched } ? fetched : null; }
        finally { AnalysisButton.IsEnabled = true; AnalysisButton.Text = "Full Analysis"; }
        transcription = WithoutEmptyLines(transcription);
        var prompt = isSummary
            ? PromptBuilder.BuildVideoSummary(videoUrl, transcription, responseLanguage, SummaryMaxWords)
            : PromptBuilder.BuildVideo(videoUrl, transcription, responseLanguage);

        await Clipboard.Default.SetTextAsync(prompt);
        OpenAndShow(prompt, videoUrl, isSummary, responseLanguage, transcription);
    });

    /// <summary>Records the prompt as the open analysis and shows it; the pending card
    /// offers the saving of its answer.</summary>
    void OpenAndShow(string prompt, string videoUrl, bool isSummary, string responseLanguage,
        Transcript? transcription)
    {
        // A new open analysis replaces whatever was open before, so only the latest prompt's
        // answer can be saved.
        _open.Open(HistoryRecorder.NewVideo(videoUrl, isSummary, responseLanguage));

        // Without a transcript only the Gemini button is shown.
        ShowResult(prompt, hasTranscript: transcription is not null, isSummary, transcription);
    }

    void RefreshPending() => PendingCard.IsVisible = _open.Pending is not null;

    /// <summary>What the transcript is in, or that there is none, written to the result
    /// card so it is not mistaken for the video's own language being wrong.</summary>
    void ShowTranscriptLanguage(Transcript? transcript)
    {
        if (transcript is null || string.IsNullOrWhiteSpace(transcript.LanguageName))
        {
            TranscriptLanguageLabel.IsVisible = false;
            return;
        }

        // Captions written by hand say so; the rest are YouTube's speech recognition.
        var source = transcript.IsAutoGenerated
            ? "auto-generated from the audio"
            : "supplied with the video";

        var language = transcript.LanguageName
            .Replace("(auto-generated)", "", StringComparison.OrdinalIgnoreCase)
            .Trim();

        TranscriptLanguageLabel.Text = $"Analyzing the {language} transcript ({source}).";
        TranscriptLanguageLabel.IsVisible = true;
    }

    /// <summary>Puts the finished prompt on screen, titling the card by whichever of the
    /// two was asked for, and scrolls it into view.</summary>
    void ShowResult(string prompt, bool hasTranscript, bool isSummary, Transcript? transcript = null)
    {
        // Claims the clipboard so that OnAppearing can tell whether another page has written a
        // prompt since.
        PromptClipboard.ClaimedBy(this);
        CopiedLabel.Text = PromptNames.CopiedTitle(isSummary);
        ShowTranscriptLanguage(transcript);

        PromptEditor.Text = prompt;
        // A new prompt always starts collapsed, even if the previous one was expanded.
        CollapsePrompt();
        ResultCard.IsVisible = true;
        TogglePromptButton.IsVisible = true;
        RefreshPending();

        // Gemini is always offered; Claude and ChatGPT only when there is a transcript.
        GeminiButton.IsVisible = true;
        ClaudeButton.IsVisible = hasTranscript;
        ChatGptButton.IsVisible = hasTranscript;

        // Let the card lay out before asking the scroll view how far down it has
        // to go, then scroll down to bring it into view.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            // Waits 200 ms for the card to lay out; the scroll is a fixed 300 past the current
            // position rather than to the card itself.
            await Task.Delay(200);
            await PageScrollView.ScrollToAsync(0,
                PageScrollView.ScrollY + 300, true);
        });
    }

    /// <summary>Hides the prompt under the card.</summary>
    void CollapsePrompt()
    {
        PromptEditor.IsVisible = false;
        TogglePromptButton.Text = "Show prompt ▸";
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Another page's prompt has been put on the clipboard since this one wrote
        // its own, so its result no longer goes with this page.
        if (!PromptClipboard.IsOwnedBy(this))
            ClearResult();

        // The answer is saved on a page the user sometimes never comes back to, so any
        // time this page is on screen it is checked whether one is still waiting.
        RefreshPending();
    }

    /// <summary>Clears the result of the prompt built on the last tap.</summary>
    void ClearResult()
    {
        ResultCard.IsVisible = false;
        TogglePromptButton.IsVisible = false;
        PromptEditor.Text = string.Empty;
        CollapsePrompt();
        // The prompt on screen just went with the card, and an answer pasted from the
        // clipboard filed against it would be nobody's reply.
        _open.Forget();
        RefreshPending();
    }

    void OnPasteResultClicked(object? sender, EventArgs e) => SafeUi.Safely(this, async () =>
    {
        // Saved only if an answer came back; otherwise the page is left exactly as it was.
        if (await ResultPrompt.SaveNewAsync(this, _open.Pending, PromptEditor.Text) is { } id)
        {
            // The saved result takes over from this page: a next tap must not ask whether
            // a second copy of it is wanted.
            ClearResult();
            // The result is cleared before navigating, so coming back does not offer to save the
            // same answer again.
            await Navigation.PushAsync(new HistoryDetailPage(id));
        }
    });

    void OnTogglePromptClicked(object? sender, EventArgs e) => SafeUi.Safely(this, async () =>
    {
        if (PromptEditor.IsVisible)
        {
            // Collapsing waits for the shrink animation so the editor is hidden only once it is
            // flat.
            await PromptEditor.ScaleYToAsync(0, 200, Easing.CubicIn);
            CollapsePrompt();
        }
        else
        {
            // Set to zero before becoming visible, so the editor does not flash at full height
            // before growing from its top edge, as AnchorY is 0.
            PromptEditor.ScaleY = 0;
            PromptEditor.IsVisible = true;
            TogglePromptButton.Text = "Hide prompt ▾";
            await PromptEditor.ScaleYToAsync(1, 200, Easing.CubicOut);
        }
    });

    /// <summary>The YouTube URL in the field in canonical form, or null when it is refused.
    /// An empty field or a link that is not a video is refused. A video the lookup does not
    /// return is asked about rather than refused, since the lookup can fail for reasons
    /// other than the video being gone.</summary>
    async Task<string?> ValidatedVideoUrlAsync()
    {
        // Trimmed here, so surrounding spaces neither make the check below fail nor reach
        // Canonicalize.
        var url = VideoUrlEntry.Text?.Trim() ?? "";
        if (string.IsNullOrWhiteSpace(url))
        {
            await DisplayAlertAsync("Video URL required",
                "Please enter the URL of the video you want to analyze.", "OK");
            return null;
        }

        var canonical = YouTubeUrl.Canonicalize(url);
        if (canonical is null)
        {
            await DisplayAlertAsync("Not a video link",
                "This does not look like a YouTube video link." +
                Environment.NewLine + Environment.NewLine +
                "It should look like https://www.youtube.com/watch?v=… or https://youtu.be/…", "OK");
            return null;
        }

        // The preview has already looked it up while the link was being typed: a card on
        // screen means YouTube knows the video, and there is nothing to gain by waiting
        // on a second request. Without one, it is looked up once more.
        if (VideoInfoService.Cached(YouTubeUrl.ExtractVideoId(canonical)) is not null)
            return canonical;

        // A lookup that returns null, whatever the reason, falls through to asking the user rather
        // than refusing.
        if (await VideoInfoService.GetAsync(canonical) is not null)
            return canonical;

        // Unconfirmed rather than refused: a removed, private or mistyped video, or a
        // lookup YouTube would not allow just now.
        return await DisplayAlertAsync("Video not found",
            "YouTube did not return this video. It may have been removed, made private, or you may be "
            + "offline." + Environment.NewLine + Environment.NewLine + "Generate the prompt anyway?",
            "Generate", "Cancel") ? canonical : null;
    }

    /// <summary>The transcript without its blank lines; a missing or empty transcript is
    /// returned as it is.</summary>
    static Transcript? WithoutEmptyLines(Transcript? transcript)
    {
        if (transcript is null || string.IsNullOrEmpty(transcript.Text))
            return transcript;

        // Splits on '\n' only; a '\r' left at a line end is kept, and lines holding only
        // whitespace are dropped as blank.
        var lines = transcript.Text.Split('\n').Where(line => !string.IsNullOrWhiteSpace(line));
        // A copy through the record's with expression; the transcript passed in is left as it was.
        return transcript with { Text = string.Join("\n", lines) };
    }

    void OnCopyPromptClicked(object? sender, EventArgs e) => SafeUi.Safely(this, async () =>
    {
        // An empty or whitespace prompt does nothing, with no alert.
        if (string.IsNullOrWhiteSpace(PromptEditor.Text))
            return;

        await Clipboard.Default.SetTextAsync(PromptEditor.Text);
        await DisplayAlertAsync("Prompt copied", "The prompt has been copied to the clipboard.", "OK");
    });

    // Copy + open AI website button handlers. Each opens its AI's page with the prompt
    // already on the clipboard, ready to paste into the chat. The prompt was
    // already copied by the Quick Summary/Full Analysis button that produced it, so these
    // only need to navigate + (re-)set the clipboard in case the user edited the
    // prompt editor before tapping a website button.
    void OnGeminiClicked(object? sender, EventArgs e)
        => OpenAiSite("https://gemini.google.com");

    void OnClaudeClicked(object? sender, EventArgs e)
        => OpenAiSite("https://claude.ai");

    void OnChatGptClicked(object? sender, EventArgs e)
        => OpenAiSite("https://chatgpt.com");

    void OpenAiSite(string url) => SafeUi.Safely(this, async () =>
    {
        // An editor emptied by the user leaves the clipboard as it was, and the site still opens.
        if (!string.IsNullOrWhiteSpace(PromptEditor.Text))
            await Clipboard.Default.SetTextAsync(PromptEditor.Text);

        await Launcher.Default.OpenAsync(url);
    });

    void OnPageTapped(object? sender, TappedEventArgs e)
    {
        // Hides the soft keyboard and drops focus, so a tap outside the field ends typing.
        KeyboardHelper.Hide();
        VideoUrlEntry.Unfocus();
    }
}
