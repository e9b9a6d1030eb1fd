/*
 * Contact page whose handlers either pop it off the navigation stack or open a mail link, each
 * wrapped in SafeUi.Safely.
 */
namespace Solvador;

public partial class ContactPage : ContentPage
{
    public ContactPage()
    {
        InitializeComponent();
    }

    private void OnBackClicked(object sender, EventArgs e)
    {
        SafeUi.Safely(this, () => Navigation.PopAsync());
    }

    private void OnEmailClicked(object sender, EventArgs e)
    {
        SafeUi.Safely(this, async () =>
        {
            // Launcher passes the mailto URI to the platform's default mail handler.
            await Launcher.Default.OpenAsync("mailto:contact@vendor.example");
        });
    }
}
