// Stand-in for the device's own services behind MAUI Essentials (preferences, app data folder,
// clipboard, browser launcher, share sheet), which plain net10.0 does not provide.
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Storage;

namespace Solvador.Host;

/// <summary>
/// Installs the stand-ins as Essentials' defaults. Preferences and app data live in one folder,
/// so a restart keeps them; what the launcher and the share sheet are given is reported.
/// </summary>
public static class Essentials
{
    /// <summary>Names the device's storage folder; unset, it is SolvadorDevice under the user's
    /// local application data.</summary>
    public const string DataFolderVariable = "SOLVADOR_DEVICE_DATA";

    public static TextClipboard Clipboard { get; } = new();

    static bool _installed;

    /// <summary>Once a process, as a device has one set of services.</summary>
    public static void Install(Action<string> report)
    {
        Reporter = report;
        if (_installed)
            return;
        _installed = true;

        var folder = Environment.GetEnvironmentVariable(DataFolderVariable);
        if (string.IsNullOrWhiteSpace(folder))
            folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SolvadorDevice");
        Directory.CreateDirectory(folder);

        SetDefault(typeof(Preferences), "SetDefault", new FilePreferences(Path.Combine(folder, "preferences.json")));
        SetDefault(typeof(FileSystem), "SetCurrent", new FolderFileSystem(folder));
        SetDefault(typeof(Microsoft.Maui.ApplicationModel.DataTransfer.Clipboard), "SetDefault", Clipboard);
        SetDefault(typeof(Launcher), "SetDefault", new ReportingLauncher());
        SetDefault(typeof(Share), "SetDefault", new ReportingShare());
    }

    /// <summary>Where the launcher and share sheet say what they were given.</summary>
    static Action<string> Reporter { get; set; } = _ => { };

    // Essentials keeps these setters internal: a platform sets them, and here that is this class.
    static void SetDefault(Type type, string method, object implementation) =>
        type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, new[] { implementation });

    /// <summary>Preferences as strings in one JSON file, written on every change.</summary>
    sealed class FilePreferences(string path) : IPreferences
    {
        readonly Dictionary<string, string> _values = File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new()
            : new();

        static string KeyOf(string key, string? sharedName) => (sharedName ?? "") + "/" + key;

        public bool ContainsKey(string key, string? sharedName = null) => _values.ContainsKey(KeyOf(key, sharedName));

        public void Remove(string key, string? sharedName = null)
        {
            if (_values.Remove(KeyOf(key, sharedName)))
                Save();
        }

        public void Clear(string? sharedName = null)
        {
            foreach (var key in _values.Keys.Where(k => k.StartsWith((sharedName ?? "") + "/")).ToList())
                _values.Remove(key);
            Save();
        }

        public void Set<T>(string key, T value, string? sharedName = null)
        {
            _values[KeyOf(key, sharedName)] = Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
            Save();
        }

        public T Get<T>(string key, T defaultValue, string? sharedName = null) =>
            _values.TryGetValue(KeyOf(key, sharedName), out var text)
                ? (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture)
                : defaultValue;

        void Save() => File.WriteAllText(path, JsonSerializer.Serialize(_values));
    }

    sealed class FolderFileSystem(string folder) : IFileSystem
    {
        public string CacheDirectory => Path.Combine(folder, "Cache");
        public string AppDataDirectory => Path.Combine(folder, "AppData");

        public Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

        public Task<bool> AppPackageFileExistsAsync(string filename) =>
            Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
    }

    /// <summary>Holds text, as the system clipboard does.</summary>
    public sealed class TextClipboard : IClipboard
    {
        string? _text;

        public bool HasText => !string.IsNullOrEmpty(_text);
        public event EventHandler<EventArgs>? ClipboardContentChanged;

        public Task SetTextAsync(string? text)
        {
            _text = text;
            ClipboardContentChanged?.Invoke(this, EventArgs.Empty);
            return Task.CompletedTask;
        }

        public Task<string?> GetTextAsync() => Task.FromResult(_text);
    }

    /// <summary>The browser and mail apps: says what would open.</summary>
    sealed class ReportingLauncher : ILauncher
    {
        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

        public Task<bool> OpenAsync(Uri uri)
        {
            Reporter("opened " + uri.OriginalString);
            return Task.FromResult(true);
        }

        public Task<bool> OpenAsync(OpenFileRequest request)
        {
            Reporter("opened file " + request.File?.FullPath);
            return Task.FromResult(true);
        }

        public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
    }

    /// <summary>The system share sheet: says what it was handed.</summary>
    sealed class ReportingShare : IShare
    {
        public Task RequestAsync(ShareTextRequest request)
        {
            Reporter($"share sheet \"{request.Title}\":\n{request.Text}{(request.Uri is null ? "" : "\n" + request.Uri)}");
            return Task.CompletedTask;
        }

        public Task RequestAsync(ShareFileRequest request)
        {
            Reporter("share sheet file " + request.File?.FullPath);
            return Task.CompletedTask;
        }

        public Task RequestAsync(ShareMultipleFilesRequest request)
        {
            Reporter("share sheet files " + string.Join(", ", request.Files?.Select(f => f.FullPath) ?? []));
            return Task.CompletedTask;
        }
    }
}
