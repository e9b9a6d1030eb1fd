using Microsoft.Maui.Controls;

namespace Solvador
{
    /// <summary>
    /// Keeps an <c>async void</c> event handler from turning one failed call
    /// into a crash of the whole app.
    ///
    /// A fire-and-forget handler has nothing awaiting it, so an exception that
    /// escapes it has nowhere to go but the process. This catches it and shows
    /// it to the user instead.
    /// </summary>
    internal static class SafeUi
    {
        /// <summary>
        /// async void is deliberate: callers are event handlers that cannot await, so every
        /// exception must be caught in here.
        /// </summary>
        public static async void Safely(this Page page, Func<Task> action)
        {
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                // ReportAsync swallows its own failures, so this catch never rethrows and the
                // handler always completes.
                await ReportAsync(page, ex);
            }
        }

        /// <summary>
        /// Guards the error report itself: when the window is already gone the
        /// alert cannot show either.
        /// </summary>
        private static async Task ReportAsync(Page page, Exception ex)
        {
            try
            {
                // Only the exception message is shown, not the stack trace.
                await page.DisplayAlertAsync(
                    "Something went wrong",
                    "The action could not be completed."
                        + Environment.NewLine + Environment.NewLine
                        + ex.Message,
                    "OK");
            }
            catch (Exception)
            {
                // No page left to report on; the app has still survived.
            }
        }
    }
}
