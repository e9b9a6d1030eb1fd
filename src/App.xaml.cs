namespace Solvador;

/// <summary>
/// The app: its shared colours, and a window on the tabs.
/// </summary>
public partial class App : Application
{
    public App()
    {
        InitializeComponent();
        // A draft belongs to the prompt on screen when it was made, which a new start no longer
        // shows, so an answer saved now would be filed against nothing the user can see.
        OpenAnalysis.ForgetAll();
    }

    protected override Window CreateWindow(IActivationState? activationState) => new(new AppShell());
}
