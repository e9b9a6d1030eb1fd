namespace Solvador;

/// <summary>
/// Which of the three analyses a snapshot is.
/// </summary>
public enum AnalysisKind
{
    /// <summary>
    /// Free text rather than a video.
    /// </summary>
    Text,

    Video,

    /// <summary>
    /// Several videos taken together in one snapshot.
    /// </summary>
    MultiVideo,
}
