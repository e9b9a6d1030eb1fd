// Stand-in for the phone or desktop that runs Solvador: it opens the app's window, shows the page
// on screen as text, and passes taps, typing and dialog answers to the app's own pages. Nothing
// here makes a page or holds any of the app's logic.
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;

namespace Solvador.Host;

/// <summary>
/// One run of the app on the stand-in device. <see cref="Execute"/> takes one line of input, a
/// command or a dialog's answer, and returns what the screen then shows.
/// </summary>
public sealed class DeviceStandIn
{
    /// <summary>The device's one UI thread, shared by every run in the process.</summary>
    static readonly UiLoop Loop = new();

    // A platform raises a tap through this; MAUI keeps it internal.
    static readonly MethodInfo SendTapped =
        typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.NonPublic | BindingFlags.Instance)!;

    /// <summary>The longest stretch of an editor shown; the clipboard command shows a prompt whole.</summary>
    const int EditorLines = 12;

    readonly StringBuilder _output = new();
    readonly List<Target> _targets = new();
    readonly HashSet<ScrollView> _scrollViews = new();
    Window _window = null!;
    Dialog? _dialog;
    Page? _shown;

    Shell Shell => (Shell)_window.Page!;

    /// <summary>Starts the app, as tapping its icon does.</summary>
    public static DeviceStandIn Start()
    {
        var device = new DeviceStandIn();
        Essentials.Install(device.Report);
        DispatcherProvider.SetCurrent(Loop);
        device.Run(device.Open);
        return device;
    }

    /// <summary>Runs one line of input and returns what happened and what the screen shows.</summary>
    public string Execute(string line)
    {
        _output.Clear();
        if (_dialog is { } dialog)
            Answer(dialog, line);
        else
            Command(line.Trim());

        if (_dialog is { } open)
            ShowDialog(open);
        else
            Render();
        return _output.ToString();
    }

    void Open()
    {
        var services = new ServiceCollection()
            .AddSingleton<IAnimationManager>(new AnimationManager(new UiLoop.Ticker(Loop)))
            .AddKeyedSingleton<Func<Page, AlertArguments, Task<bool>>>("Microsoft.Maui.Controls.DisplayAlert", Alert)
            .AddKeyedSingleton<Func<Page, ActionSheetArguments, Task<string>>>("Microsoft.Maui.Controls.DisplayActionSheet", ActionSheet)
            .AddKeyedSingleton<Func<Page, PromptArguments, Task<string>>>("Microsoft.Maui.Controls.DisplayPrompt", Prompt)
            .BuildServiceProvider();
        var context = new MauiContext(services);

        var application = MauiProgram.CreateMauiApp().Services.GetRequiredService<IApplication>();
        _window = (Window)application.CreateWindow(new ActivationState(context));

        var windowHandler = new WindowStandIn();
        windowHandler.SetMauiContext(context);
        _window.Handler = windowHandler;
        var shellHandler = new ShellStandIn();
        shellHandler.SetMauiContext(context);
        Shell.Handler = shellHandler;

        ((IWindow)_window).Created();
        ((IWindow)_window).Activated();
    }

    /// <summary>Runs the action on the UI thread, then whatever it set going, until the app is
    /// idle or waits for an answer.</summary>
    void Run(Action action) => Loop.Run(() =>
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Report("error: " + e.Message);
        }
    }, () =>
    {
        Settle();
        return _dialog is not null;
    });

    /// <summary>
    /// What a platform does once navigation is over: creates the shown tab's page, marks the page
    /// on screen as shown, and tells it and the one it replaced.
    /// </summary>
    void Settle()
    {
        if (Shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content)
            content.GetOrCreateContent();

        var page = Shell.CurrentPage;
        if (page != _shown)
        {
            _shown?.SendDisappearing();
            _shown = page;
            foreach (var scrollView in Descendants(page).OfType<ScrollView>())
                HookScrolling(scrollView);
        }

        if (page is not null)
        {
            // A platform sets this flag once the page's native view is attached; no native view
            // exists here, so it is set by hand before the page is told it appeared.
            page.IsPlatformEnabled = true;
            page.SendAppearing();
        }
    }

    /// <summary>A platform says when a requested scroll is over; this screen has nothing to scroll.</summary>
    void HookScrolling(ScrollView scrollView)
    {
        if (_scrollViews.Add(scrollView))
            scrollView.ScrollToRequested += (_, _) => Loop.Dispatch(() => ((IScrollView)scrollView).ScrollFinished());
    }

    void Report(string text) => _output.Append(">> ").AppendLine(text.Replace("\n", "\n   "));

    void Line(string text) => _output.AppendLine(text);

    // ---- Input -------------------------------------------------------------------------------

    void Command(string line)
    {
        var (verb, rest) = Split(line);
        switch (verb.ToLowerInvariant())
        {
            case "":
            case "show":
                Run(() => { });
                break;
            case "tap":
                if (Find(rest, t => t.Tap is not null) is { } tapped)
                    Run(tapped.Tap!);
                break;
            case "type":
                var (field, text) = Split(rest);
                if (Find(field, t => t.Type is not null) is { } typed)
                    Run(() => typed.Type!(text));
                break;
            case "pick":
                var (which, item) = Split(rest);
                if (Find(which, t => t.Picker is not null) is { Picker: { } picker })
                {
                    var index = picker.Items.ToList().FindIndex(i => i.Equals(item, StringComparison.OrdinalIgnoreCase));
                    if (index < 0)
                        Report($"the picker has no \"{item}\": {string.Join(", ", picker.Items)}");
                    else
                        Run(() => picker.SelectedIndex = index);
                }
                break;
            case "tab":
                var sections = Shell.CurrentItem.Items;
                var section = int.TryParse(rest, out var n) && n >= 1 && n <= sections.Count
                    ? sections[n - 1]
                    : sections.FirstOrDefault(s => s.Title.Equals(rest, StringComparison.OrdinalIgnoreCase));
                if (section is null)
                    Report($"no tab \"{rest}\"");
                else
                    Run(async () => await Shell.GoToAsync("//" + section.CurrentItem.Route));
                break;
            case "back":
                Run(async () =>
                {
                    if (Shell.Navigation.NavigationStack.Count > 1)
                        await Shell.Navigation.PopAsync();
                });
                break;
            case "clip":
                Essentials.Clipboard.SetTextAsync(rest);
                Run(() => { });
                break;
            case "clipfile":
                Essentials.Clipboard.SetTextAsync(File.ReadAllText(rest));
                Run(() => { });
                break;
            case "clipboard":
                Report("clipboard:\n" + Essentials.Clipboard.GetTextAsync().Result);
                break;
            case "share":
                Run(() => ShareReceiver.Receive(rest));
                break;
            default:
                Report("commands: tap X, type X TEXT, pick X ITEM, tab X, back, clip TEXT, clipfile PATH, clipboard, share TEXT, show, quit");
                break;
        }
    }

    static (string Head, string Tail) Split(string text)
    {
        var space = text.IndexOf(' ');
        return space < 0 ? (text, "") : (text[..space], text[(space + 1)..]);
    }

    /// <summary>The element numbered X on the last screen, or else the first whose text is X,
    /// or else the first whose text holds it.</summary>
    Target? Find(string x, Func<Target, bool> fits)
    {
        var candidates = _targets.Where(fits).ToList();
        var found = int.TryParse(x, out var n) && n >= 1 && n <= _targets.Count && fits(_targets[n - 1])
            ? _targets[n - 1]
            : candidates.FirstOrDefault(t => t.Text.Equals(x, StringComparison.OrdinalIgnoreCase))
              ?? candidates.FirstOrDefault(t => x.Length > 0 && t.Text.Contains(x, StringComparison.OrdinalIgnoreCase));
        if (found is null)
            Report($"nothing on screen fits \"{x}\"");
        return found;
    }

    // ---- Dialogs -----------------------------------------------------------------------------

    Task<bool> Alert(Page page, AlertArguments args)
    {
        _dialog = new Dialog(args.Title, args.Message, new[] { args.Accept, args.Cancel }.OfType<string>().ToArray(), false,
            choice => args.SetResult(choice is not null && choice == args.Accept));
        return args.Result.Task;
    }

    Task<string> ActionSheet(Page page, ActionSheetArguments args)
    {
        var buttons = (args.Buttons ?? []).Append(args.Destruction).Append(args.Cancel).OfType<string>().ToArray();
        _dialog = new Dialog(args.Title, null, buttons, false, choice => args.SetResult(choice!));
        return args.Result.Task;
    }

    Task<string> Prompt(Page page, PromptArguments args)
    {
        _dialog = new Dialog(args.Title, args.Message, new[] { args.Accept, args.Cancel }.OfType<string>().ToArray(), true,
            text => args.SetResult(text!));
        return args.Result.Task;
    }

    void Answer(Dialog dialog, string line)
    {
        string? choice;
        if (dialog.TakesText)
            // A prompt takes the typed text; an empty line is its Cancel.
            choice = line.Length == 0 ? null : line;
        else
        {
            choice = int.TryParse(line.Trim(), out var n) && n >= 1 && n <= dialog.Buttons.Length
                ? dialog.Buttons[n - 1]
                : dialog.Buttons.FirstOrDefault(b => b.Equals(line.Trim(), StringComparison.OrdinalIgnoreCase));
            if (choice is null)
            {
                Report("answer with one of the buttons");
                return;
            }
        }

        _dialog = null;
        Run(() => dialog.Respond(choice));
    }

    void ShowDialog(Dialog dialog)
    {
        Line($"-- {dialog.Title} --");
        if (!string.IsNullOrEmpty(dialog.Message))
            Line(dialog.Message);
        Line(string.Join("  ", dialog.Buttons.Select((b, i) => $"[{i + 1}] {b}")));
        if (dialog.TakesText)
            Line("(type the answer; an empty line cancels)");
    }

    // ---- The screen --------------------------------------------------------------------------

    void Render()
    {
        _targets.Clear();
        var current = Shell.CurrentItem.CurrentItem;
        Line("Tabs: " + string.Join("  ", Shell.CurrentItem.Items.Select(s => s == current ? $"[{s.Title}]" : s.Title)));
        var page = Shell.CurrentPage;
        Line($"== {(string.IsNullOrEmpty(page.Title) ? current.Title : page.Title)} ==");
        Walk(page);
        Line("");
    }

    void Walk(Element element)
    {
        if (element is VisualElement { IsVisible: false })
            return;

        switch (element)
        {
            case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is { } tap
                                && !Descendants(view).Skip(1).Any(IsInteractive):
                var texts = string.Join(" · ", Descendants(view).OfType<Label>().Select(TextOf).Where(t => t.Length > 0));
                Number(new Target(texts, Tap: () => SendTapped.Invoke(tap, new object?[] { view, null })), texts);
                return;
            case Label label:
                if (TextOf(label) is { Length: > 0 } text)
                    Line(text);
                return;
            case Entry entry:
                Number(new Target(entry.Text ?? entry.Placeholder ?? "", Type: t => entry.Text = t),
                    "[text field] " + (string.IsNullOrEmpty(entry.Text) ? $"({entry.Placeholder})" : entry.Text));
                return;
            case Editor editor:
                var lines = (editor.Text ?? "").Split('\n');
                var shown = string.Join("\n", lines.Take(EditorLines))
                    + (lines.Length > EditorLines ? $"\n… {lines.Length - EditorLines} more lines" : "");
                Number(new Target(lines[0], Type: t => editor.Text = t), "[editor]\n" + shown);
                return;
            case Picker picker:
                Number(new Target(picker.SelectedItem?.ToString() ?? "", Picker: picker), $"[picker] {picker.SelectedItem}");
                return;
            case Button button:
                Number(new Target(button.Text, Tap: button.SendClicked),
                    $"({button.Text}{(button.IsEnabled ? "" : ", disabled")})");
                return;
            case ImageButton imageButton:
                Number(new Target(FileOf(imageButton.Source), Tap: imageButton.SendClicked), $"(image button {FileOf(imageButton.Source)})");
                return;
            case Image image:
                Line($"(image {FileOf(image.Source)})");
                return;
            case WebView webView:
                ShowHtml(webView);
                return;
        }

        foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
            Walk(child);
    }

    void Number(Target target, string text)
    {
        _targets.Add(target);
        Line($"[{_targets.Count}] {text}");
    }

    static bool IsInteractive(Element element) => element is Button or ImageButton or Entry or Editor or Picker or WebView
        || element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

    /// <summary>The element and everything visible under it.</summary>
    static IEnumerable<Element> Descendants(Element? element)
    {
        if (element is null or VisualElement { IsVisible: false })
            yield break;

        yield return element;
        foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
            foreach (var descendant in Descendants(child))
                yield return descendant;
    }

    static string TextOf(Label label) =>
        label.FormattedText is { } formatted ? string.Concat(formatted.Spans.Select(s => s.Text)) : label.Text ?? "";

    static string FileOf(ImageSource? source) => source switch
    {
        FileImageSource file => file.File,
        UriImageSource uri => uri.Uri?.ToString() ?? "",
        _ => "",
    };

    static readonly Regex HtmlToken = new(@"<!?(/?)([a-zA-Z][a-zA-Z0-9]*)([^>]*)>|([^<]+)");

    /// <summary>The page's HTML as readable text: headings marked with #, list items with -, a
    /// coloured paragraph with its colour after it, and links numbered to be tapped.</summary>
    void ShowHtml(WebView webView)
    {
        if (webView.Source is not HtmlWebViewSource { Html: { } html })
        {
            Line($"[web page] {(webView.Source as UrlWebViewSource)?.Url}");
            return;
        }

        var line = new StringBuilder();
        var hidden = 0;
        string? href = null;
        string? color = null;
        var linkText = new StringBuilder();

        void Flush()
        {
            var text = Regex.Replace(line.ToString(), @"\s+", " ").Trim();
            if (text.Length > 0 && text is not "-" and not "#" and not "##" and not "###")
                Line(color is null ? text : $"{text}  {{{color}}}");
            line.Clear();
            color = null;
        }

        foreach (Match token in HtmlToken.Matches(html))
        {
            if (token.Groups[4].Success)
            {
                if (hidden == 0)
                    (href is null ? line : linkText).Append(WebUtility.HtmlDecode(token.Groups[4].Value));
                continue;
            }

            var closing = token.Groups[1].Value == "/";
            var tag = token.Groups[2].Value.ToLowerInvariant();
            var attributes = token.Groups[3].Value;
            switch (tag)
            {
                case "head" or "style" or "script" or "title":
                    hidden += closing ? -1 : 1;
                    break;
                case "a" when !closing:
                    href = WebUtility.HtmlDecode(Regex.Match(attributes, "href=\"([^\"]*)\"").Groups[1].Value);
                    linkText.Clear();
                    break;
                case "a":
                    var url = href!;
                    href = null;
                    _targets.Add(new Target(linkText.ToString(), Tap: () =>
                    {
                        if (!((IWebView)webView).Navigating(WebNavigationEvent.NewPage, url))
                            Report("the result pane loads " + url);
                    }));
                    line.Append($"[{_targets.Count}] {linkText}");
                    break;
                case "h1" or "h2" or "h3" or "p" or "li" or "div" or "br" or "ul" or "ol" or "body":
                    Flush();
                    if (!closing)
                    {
                        line.Append(tag switch { "h1" => "# ", "h2" => "## ", "h3" => "### ", "li" => "- ", _ => "" });
                        if (attributes.Contains("caution"))
                            line.Append("⚠ ");
                        if (Regex.Match(attributes, @"color:\s*(#[0-9A-Fa-f]{6})") is { Success: true } match)
                            color = match.Groups[1].Value;
                    }
                    break;
            }
        }

        Flush();
    }

    /// <summary>Something on the screen that input can reach.</summary>
    sealed record Target(string Text, Action? Tap = null, Action<string>? Type = null, Picker? Picker = null);

    /// <summary>An alert, action sheet or prompt waiting for its answer.</summary>
    sealed record Dialog(string Title, string? Message, string[] Buttons, bool TakesText, Action<string?> Respond);

    /// <summary>The window's platform side: there is none, so it holds a plain object.</summary>
    sealed class WindowStandIn() : ElementHandler<IWindow, object>(new PropertyMapper<IWindow, WindowStandIn>(), new CommandMapper<IWindow, WindowStandIn>())
    {
        /// <summary>
        /// A real MAUI window handler creates the platform's native window here; this one returns a
        /// bare object, so nothing is drawn and the window shows only through the text that Render
        /// writes.
        /// </summary>
        protected override object CreatePlatformElement() => new();
    }

    /// <summary>The shell's platform side, likewise.</summary>
    sealed class ShellStandIn() : ViewHandler<IView, object>(new PropertyMapper<IView, ShellStandIn>(), new CommandMapper<IView, ShellStandIn>())
    {
        /// <summary>
        /// A real shell handler builds the native tab bar and page containers; this one returns a
        /// bare object and maps no properties, so Settle must create tab content and raise
        /// Appearing and Disappearing itself, which a platform's shell renderer would otherwise do.
        /// </summary>
        protected override object CreatePlatformView() => new();
    }
}
