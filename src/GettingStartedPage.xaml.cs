/*
 * Getting-started page that rewrites its first two step labels for non-Pro editions and sends its
 * back and tutorial buttons through SafeUi.Safely.
 */
using Microsoft.Maui.Controls;

namespace Solvador;

public partial class GettingStartedPage : ContentPage
{
    public GettingStartedPage()
    {
        InitializeComponent();

        // This must follow InitializeComponent, because the step labels exist only once the XAML
        // has loaded; the Pro edition keeps the XAML text.
        if (!SolvadorEdition.IsPro)
        {
            StepChooseLabel.Text = "1. Open the Video tab";
            StepPasteLabel.Text = "2. Paste a YouTube video URL";
        }
    }

    private void OnBackClicked(object sender, EventArgs e)
    {
        SafeUi.Safely(this, () => Navigation.PopAsync());
    }

    private void OnTutorialClicked(object sender, EventArgs e)
    {
        SafeUi.Safely(this, async () =>
        {
            await Launcher.Default.OpenAsync(SolvadorEdition.TutorialUrl);
        });
    }
}
