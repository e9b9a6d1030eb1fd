/*
 * Page whose back button pops it off the navigation stack through SafeUi.Safely.
 */
namespace Solvador;

public partial class PrivacyPage : ContentPage
{
    public PrivacyPage()
    {
        InitializeComponent();
    }

    private void OnBackClicked(object? sender, EventArgs e)
    {
        SafeUi.Safely(this, () => Navigation.PopAsync());
    }
}
