namespace Solvador;

/// <summary>
/// The app's version as the About page shows it.
/// </summary>
public static class AppVersion
{
    /// <summary>Major and minor of the assembly version the project file sets, such as "1.0".</summary>
    public static string Display { get; } = typeof(AppVersion).Assembly.GetName().Version?.ToString(2) ?? "";
}
