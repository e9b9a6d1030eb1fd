/*
 * Shows an FAQ page that rewrites the export answer for non-Pro editions and pops itself when Back
 * is clicked.
 */
namespace Solvador;

public partial class FaqPage : ContentPage
{
	public FaqPage()
	{
		InitializeComponent();

		// This runs after InitializeComponent, because the XAML-named label is only assigned
		// there.
		if (!SolvadorEdition.IsPro)
			ExportAnswerLabel.Text = "Yes. You can share it using your device's sharing options.";
	}

	private void OnBackClicked(object? sender, EventArgs e)
	{
		SafeUi.Safely(this, () => Navigation.PopAsync());
	}
}
