/*
 * Taps on the help menu navigate through the Shell to one of six detail pages, using each page's
 * class name as its route. Each handler passes its navigation, with this page, to SafeUi.Safely
 * instead of awaiting it, so the tap handlers stay void.
 */
using System;
using Microsoft.Maui.Controls;

namespace Solvador;

public partial class HelpPage : ContentPage
{
    public HelpPage()
    {
        // Builds the page from its XAML markup, so it must run before any element is used.
        InitializeComponent();
    }

    private void OnGettingStartedTapped(object sender, TappedEventArgs e)
    {
       // nameof yields "GettingStartedPage", so renaming a class changes its route, which must
       // still match the registered Shell route.
       SafeUi.Safely(this, async () => { await Shell.Current.GoToAsync(nameof(GettingStartedPage)); });
    }

    private void OnFaqTapped(object sender, TappedEventArgs e)
    {
       SafeUi.Safely(this, async () => { await Shell.Current.GoToAsync(nameof(FaqPage)); });
    }

    private void OnTermsTapped(object sender, TappedEventArgs e)
    {
       SafeUi.Safely(this, async () => { await Shell.Current.GoToAsync(nameof(TermsPage)); });
    }

    private void OnPrivacyTapped(object sender, TappedEventArgs e)
    {
       SafeUi.Safely(this, async () => { await Shell.Current.GoToAsync(nameof(PrivacyPage)); });
    }

    private void OnContactTapped(object sender, TappedEventArgs e)
    {
       SafeUi.Safely(this, async () => { await Shell.Current.GoToAsync(nameof(ContactPage)); });
    }

    private void OnAboutTapped(object sender, TappedEventArgs e)
    {
       // Uses the same pattern as the handlers above, with the route "AboutPage".
       SafeUi.Safely(this, async () => { await Shell.Current.GoToAsync(nameof(AboutPage)); });
    }
}
