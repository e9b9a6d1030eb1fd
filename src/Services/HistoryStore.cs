using System.Text.Json;
using Solvador.Models;

namespace Solvador.Services;

/// <summary>
/// The saved analyses, kept in history.json in the app's data folder. The file is read once, on
/// first use, and written again after every change.
/// </summary>
public static class HistoryStore
{
    static List<AnalysisRecord>? _records;

    static string FilePath => Path.Combine(FileSystem.Current.AppDataDirectory, "history.json");

    static List<AnalysisRecord> Loaded => _records ??= Read();

    /// <summary>Every entry, newest first.</summary>
    public static IReadOnlyList<AnalysisRecord> Records => Loaded.AsReadOnly();

    /// <summary>The entry with this id, or null when it is gone.</summary>
    public static AnalysisRecord? Find(string id) => Loaded.Find(r => r.Id == id);

    /// <summary>Puts a new entry at the top.</summary>
    public static void Add(AnalysisRecord record)
    {
        Loaded.Insert(0, record);
        Write();
    }

    /// <summary>Puts the record in place of the entry with its id; nothing when that is gone.</summary>
    public static void Replace(AnalysisRecord record)
    {
        var index = Loaded.FindIndex(r => r.Id == record.Id);
        if (index < 0)
            return;

        Loaded[index] = record;
        Write();
    }

    public static void Remove(string id)
    {
        if (Loaded.RemoveAll(r => r.Id == id) > 0)
            Write();
    }

    public static void Clear()
    {
        Loaded.Clear();
        Write();
    }

    /// <summary>
    /// A missing or unreadable file is an empty history, as OpenAnalysis treats a bad draft, so a
    /// damaged file never stops the app from opening.
    /// </summary>
    static List<AnalysisRecord> Read()
    {
        try
        {
            using var stream = File.OpenRead(FilePath);
            return JsonSerializer.Deserialize(stream, HistoryJsonContext.Default.HistoryFile)?.Records ?? new();
        }
        catch (Exception e) when (e is IOException or JsonException or UnauthorizedAccessException)
        {
            return new();
        }
    }

    static void Write()
    {
        Directory.CreateDirectory(FileSystem.Current.AppDataDirectory);
        File.WriteAllText(FilePath,
            JsonSerializer.Serialize(new HistoryFile { Records = Loaded }, HistoryJsonContext.Default.HistoryFile));
    }
}
