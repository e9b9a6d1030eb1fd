using Solvador.Models;

namespace Solvador.Services;

/// <summary>
/// What came of an attempt to save an answer, with the verdict read from it where there is one.
/// </summary>
public sealed record CaptureOutcome(CaptureStatus Status, Verdict? Verdict)
{
    /// <summary>True when the answer is in the history, verdict or not.</summary>
    public bool IsSaved => Status is CaptureStatus.Saved or CaptureStatus.SavedWithoutVerdict;
}
