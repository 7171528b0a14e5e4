/*
 * Declares the four Windows entry points that Win32Interop wraps: ExitWindowsEx to end the
 * session, SetThreadExecutionState for sleep control, and the create and destroy pair for a
 * shutdown block reason. Each sets SetLastError, so Marshal.GetLastWin32Error can read a failure
 * code straight after a call.
 */
using System.Runtime.InteropServices;

namespace Cyotek.Win32
{
  /// <summary>
  /// P/Invoke declarations of the Windows calls this library makes.
  /// </summary>
  internal static class NativeMethods
  {
    #region Methods

    [DllImport("user32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool ExitWindowsEx(uint uFlags, uint dwReason);

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern uint SetThreadExecutionState(uint esFlags);

    [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool ShutdownBlockReasonCreate(System.IntPtr hWnd, string pwszReason);

    [DllImport("user32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool ShutdownBlockReasonDestroy(System.IntPtr hWnd);

    #endregion
  }
}
