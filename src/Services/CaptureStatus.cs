namespace Solvador.Services;

/// <summary>
/// What happened with a captured screenshot.
/// </summary>
public enum CaptureStatus
{
    /// <summary>
    /// Stored along with its verdict.
    /// </summary>
    Saved,

    /// <summary>
    /// Stored, but no verdict came with it.
    /// </summary>
    SavedWithoutVerdict,

    Empty,

    StillThePrompt,

    TooShort,

    RecordGone,
}
