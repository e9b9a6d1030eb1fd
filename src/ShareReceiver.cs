/*
 * Stores the latest shared text in a static property, then raises an event so any subscribed page
 * receives it.
 */
using System;

namespace Solvador
{
    public static class ShareReceiver
    {
        public static string PendingSharedText { get; set; }
        public static event Action<string> ShareReceived;

        public static void Receive(string sharedText)
        {
            // Set before the event fires, so a handler that reads this property sees the new text.
            PendingSharedText = sharedText;
            ShareReceived?.Invoke(sharedText);
        }
    }
}
