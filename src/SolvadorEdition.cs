namespace Solvador;

/// <summary>
/// Edition-aware compile-time constants. This is the Free flavor — history is capped.
/// </summary>
public static class SolvadorEdition
{
    public const int Free = 0;
    public const int Pro = 1;
    /// <summary>
    /// Mutable static, not const, so the 30-item cap can be changed at runtime; HistoryLimit reads
    /// it on every access.
    /// </summary>
    public static int nFreeHistoryLimit = 30;
    /// <summary>
    /// Compile-time edition switch; set to Pro to make IsPro true and HistoryLimit null.
    /// </summary>
    public const int nSolvadorType = SolvadorEdition.Free;

    public const string TutorialUrl = "https://vendor.example/solvador/free/tutorial";
    public const string LicenseUrl = "https://vendor.example/solvador/eula";

    public static bool IsPro => nSolvadorType == Pro;

    /// <summary>
    /// How many recent analyses to keep. null = unlimited (Pro).
    /// </summary>
    public static int? HistoryLimit => IsPro ? null : nFreeHistoryLimit;
}
