namespace Solvador
{
    /// <summary>
    /// Records which page last copied a prompt to the clipboard, so a page can
    /// ask whether the clipboard is still its own and reset itself if another
    /// page has taken it.
    /// </summary>
    internal static class PromptClipboard
    {
        /// <summary>
        /// Null until some page claims it, so IsOwnedBy is false for every page at start.
        /// </summary>
        private static object _owner;

        public static void ClaimedBy(object page) => _owner = page;

        /// <summary>
        /// Identity, not equality: only the exact page instance that claimed it counts as owner.
        /// </summary>
        public static bool IsOwnedBy(object page) => ReferenceEquals(_owner, page);
    }
}
