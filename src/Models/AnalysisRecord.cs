using System.Text.Json.Serialization;

namespace Solvador.Models;

/// <summary>
/// Registro de una consulta al LLM (análisis o resumen).
/// </summary>
public sealed record AnalysisRecord
{
    /// <summary>Id único corto.</summary>
    public required string Id { get; init; }

    public required DateTimeOffset CreatedAt { get; init; }

    public required AnalysisKind Kind { get; init; }

    /// <summary>Si la consulta es un resumen.</summary>
    public bool IsSummary { get; init; }

    /// <summary>Idioma de salida elegido.</summary>
    public string? Language { get; init; }

    /// <summary>URLs de la consulta.</summary>
    public IReadOnlyList<string> Urls { get; init; } = Array.Empty<string>();

    /// <summary>Título de la consulta.</summary>
    public required string Title { get; init; }

    public string? Subtitle { get; init; }

    /// <summary>Respuesta del LLM.</summary>
    public string? Result { get; init; }

    public DateTimeOffset? ResultSavedAt { get; init; }

    public Verdict? Verdict { get; init; }

    /// <summary>
    /// Derived from Result, so it is left out of JSON; a blank or whitespace-only answer counts as
    /// none.
    /// </summary>
    [JsonIgnore]
    public bool HasResult => !string.IsNullOrWhiteSpace(Result);

    /// <summary>
    /// Keeps the first 12 of the 32 hex digits of a hyphen-free GUID, so an id holds 48 bits.
    /// </summary>
    public static string NewId() => Guid.NewGuid().ToString("N")[..12];
}
