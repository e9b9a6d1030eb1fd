/*
 * Shows the terms page; Back pops it off the navigation stack, and the agreement button hands the
 * license address to the system launcher.
 */
using Microsoft.Maui.ApplicationModel;

namespace Solvador;

public partial class TermsPage : ContentPage
{
    public TermsPage()
    {
        InitializeComponent();
    }

    private void OnBackClicked(object sender, EventArgs e)
    {
        SafeUi.Safely(this, () => Navigation.PopAsync());
    }

    private void OnFullAgreementClicked(object sender, EventArgs e)
    {
        SafeUi.Safely(this, async () =>
        {
            // new Uri throws if LicenseUrl is malformed or relative.
            await Launcher.Default.OpenAsync(new Uri(SolvadorEdition.LicenseUrl));
        });
    }
}
