using System;
using System.Collections.Generic;
using System.Linq;

namespace Solvador
{
    /// <summary>
    /// In-memory list of video links received from the system share sheet.
    /// Lives for the lifetime of the app process.
    /// </summary>
    public static class SharedVideoStore
    {
        private static readonly List<string> _videos = new List<string>();

        public static IReadOnlyList<string> Videos => _videos;

        /// <returns>True when the URL was added; false when it was blank or duplicate.</returns>
        public static bool Add(string url)
        {
            if (string.IsNullOrWhiteSpace(url)) return false;
            url = url.Trim();
            // Case-insensitive on the trimmed text, so links differing only in letter case or
            // surrounding spaces count once; the first spelling is kept.
            if (_videos.Any(x => string.Equals(x, url, StringComparison.OrdinalIgnoreCase)))
                return false;
            _videos.Add(url);
            return true;
        }

        /// <summary>
        /// Exact, case-sensitive match on the stored (trimmed) string, unlike the check in Add.
        /// </summary>
        public static void Remove(string url) => _videos.Remove(url);

        public static void Clear() => _videos.Clear();
    }
}
