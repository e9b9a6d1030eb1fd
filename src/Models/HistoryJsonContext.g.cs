namespace Solvador.Models
{
    /// <summary>
    /// Source-generated JSON serialization context for <see cref="HistoryFile"/> and
    /// <see cref="AnalysisRecord"/>.
    /// </summary>
    [global::System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(WriteIndented = false, PropertyNamingPolicy = global::System.Text.Json.Serialization.JsonKnownNamingPolicy.CamelCase, UseStringEnumConverter = true)]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Solvador.Models.HistoryFile))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Solvador.Models.AnalysisRecord))]
    internal partial class HistoryJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
