using System.Text.Json.Serialization;

namespace Solvador.Models
{
    /// <summary>
    /// Source-generated JSON serialization context for <see cref="HistoryFile"/> and
    /// <see cref="AnalysisRecord"/>.
    /// </summary>
    [JsonSourceGenerationOptions(WriteIndented = false, PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase, UseStringEnumConverter = true)]
    [JsonSerializable(typeof(HistoryFile))]
    [JsonSerializable(typeof(AnalysisRecord))]
    internal partial class HistoryJsonContext : JsonSerializerContext
    {
    }
}
