namespace Solvador;

/// <summary>
/// The four tabs, the Help pages' routes, and the way in for links shared from other apps.
/// </summary>
public partial class AppShell : Shell
{
    public AppShell()
    {
        InitializeComponent();

        // HelpPage opens these with GoToAsync(nameof(...)).
        Routing.RegisterRoute(nameof(GettingStartedPage), typeof(GettingStartedPage));
        Routing.RegisterRoute(nameof(FaqPage), typeof(FaqPage));
        Routing.RegisterRoute(nameof(TermsPage), typeof(TermsPage));
        Routing.RegisterRoute(nameof(PrivacyPage), typeof(PrivacyPage));
        Routing.RegisterRoute(nameof(ContactPage), typeof(ContactPage));
        Routing.RegisterRoute(nameof(AboutPage), typeof(AboutPage));

        ShareReceiver.ShareReceived += OpenShared;
        // A share that started the app arrived before there was a shell to hear it; it is opened
        // once the shell is on screen.
        if (ShareReceiver.PendingSharedText is { } pending)
            Dispatcher.Dispatch(() => OpenShared(pending));
    }

    /// <summary>Opens the Video tab with the shared text in its link field.</summary>
    void OpenShared(string sharedText)
    {
        ShareReceiver.PendingSharedText = null;
        // Shell unescapes a query value twice on its way to the page, once as it reads the address
        // and once as it sets the property, so the text is escaped twice to arrive as it was shared.
        var escaped = Uri.EscapeDataString(Uri.EscapeDataString(sharedText));
        SafeUi.Safely(this, () => GoToAsync("//VideoAnalysisPage?videoUrl=" + escaped));
    }
}
