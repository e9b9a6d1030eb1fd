namespace Solvador.Models;

/// <summary>
/// A qualitative judgement on a snapshot's verdict scale.
/// </summary>
public enum Band
{
    /// <summary>
    /// Lowest on the scale, below Low; the order matters because ColorFor does arithmetic on the
    /// underlying values.
    /// </summary>
    None,
    Low,
    Medium,
    High,
}
