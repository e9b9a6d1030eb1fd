/*
 * Shows the app version and, outside the pro edition, a trimmed mission text; the back button pops
 * this page.
 */
using System;
using Microsoft.Maui.Controls;

namespace Solvador;

public partial class AboutPage : ContentPage
{
    public AboutPage()
    {
        InitializeComponent();
        VersionLabel.Text = "Version " + AppVersion.Display;
        if (!SolvadorEdition.IsPro)
        {
            // Replace leaves the text unchanged if the exact phrase is absent.
            MissionLabel.Text = MissionLabel.Text.Replace("what you read and watch", "what you watch");
        }
    }

    private void OnBackClicked(object sender, EventArgs e)
    {
        SafeUi.Safely(this, () => Navigation.PopAsync());
    }
}
