namespace Solvador.Models;

/// <summary>
/// The values of the SOLVADOR machine line at the end of an analysis. The AI is told to leave out
/// any field it cannot fill, so each one may be missing.
/// </summary>
public sealed record Verdict
{
    /// <summary>How many checkable claims the AI examined.</summary>
    public int? Claims { get; init; }

    /// <summary>How many of them sources bore out.</summary>
    public int? Corroborated { get; init; }

    /// <summary>How many of them sources contradicted.</summary>
    public int? Contradicted { get; init; }

    /// <summary>Whether it is presented fairly; High is the good end.</summary>
    public Band? Fairness { get; init; }

    /// <summary>How much pressure it puts on the listener; High is the bad end.</summary>
    public Band? Pressure { get; init; }

    /// <summary>How far the listener can check it; High is the good end.</summary>
    public Band? Checkable { get; init; }

    /// <summary>The AI's own confidence in its analysis.</summary>
    public Band? Confidence { get; init; }
}
