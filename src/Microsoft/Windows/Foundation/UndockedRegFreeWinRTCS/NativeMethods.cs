using System.Runtime.InteropServices;

namespace Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS
{
    /// <summary>
    /// Must run before any Windows App SDK type is used, or those types cannot be activated.
    /// </summary>
    internal static class NativeMethods
    {
        // Ensures that the Windows App Runtime is loaded and ready for use.
        // Returns 0 on success, non-zero on failure.
        [DllImport("Microsoft.WindowsAppRuntime.dll", EntryPoint = "WindowsAppRuntime_EnsureIsLoaded", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern int WindowsAppRuntime_EnsureIsLoaded();
    }
}
