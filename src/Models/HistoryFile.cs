namespace Solvador.Models;

/// <summary>
/// What history.json holds.
/// </summary>
public sealed class HistoryFile
{
    /// <summary>Every saved entry, newest first.</summary>
    public List<AnalysisRecord> Records { get; set; } = new();
}
