/*
 * Minimises or restores the thread's active window through Win32 ShowWindow on Windows; other
 * platforms only log a warning.
 */
using System.Runtime.InteropServices;

namespace LanbeDex;

internal static class Window
{
    /// <summary>
    /// Standard ShowWindow commands: 2 minimises and activates the window, 9 restores it to its
    /// normal size and position.
    /// </summary>
    private const int SW_SHOWMINIMIZED = 2;
    private const int SW_RESTORE = 9;

    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    private static extern bool ShowWindow(nint hWnd, int nCmdShow);

    /// <summary>
    /// Returns the active window attached to the calling thread's message queue, so callers must be
    /// on the game's window thread.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
    private static extern nint GetActiveWindow();

    internal static void Minimize()
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            ShowWindow(GetActiveWindow(), SW_SHOWMINIMIZED);
        }
        else
        {
            AlltPlugin.Instance.Logger.LogWarning("Window.Minimize() not supported on this platform");
        }
    }

    internal static void Restore()
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            ShowWindow(GetActiveWindow(), SW_RESTORE);
        }
        else
        {
            AlltPlugin.Instance.Logger.LogWarning("Window.Restore() not supported on this platform");
        }
    }
}
