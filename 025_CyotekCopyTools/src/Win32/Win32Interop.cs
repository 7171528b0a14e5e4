using System;

namespace Cyotek.Win32
{
  /// <summary>
  /// Windows system calls used while profiles run.
  /// </summary>
  public static class Win32Interop
  {
    #region Fields

    private static bool _sleepPrevented;

    #endregion

    #region Methods

    /// <summary>
    /// Joins two 32-bit halves into one 64-bit value.
    /// </summary>
    public static long CombineWords(uint high, uint low)
    {
      return (long)(((ulong)high << 32) | low);
    }

    /// <summary>
    /// A Windows FILETIME (100-ns intervals since 1601, UTC) given as its two halves.
    /// </summary>
    public static DateTime ConvertFileTime(int high, int low)
    {
      return DateTime.FromFileTimeUtc(CombineWords((uint)high, (uint)low));
    }

    /// <summary>
    /// Ends a request made by <see cref="PreventSystemSleep"/>; nothing to do without one.
    /// </summary>
    public static void AllowSleep()
    {
      if (_sleepPrevented)
      {
        NativeMethods.SetThreadExecutionState(NativeConstants.ES_CONTINUOUS);
        _sleepPrevented = false;
      }
    }

    public static void LogOffComputer()
    {
      NativeMethods.ExitWindowsEx(NativeConstants.EWX_LOGOFF, 0);
    }

    /// <summary>
    /// Shows the reason the window holds up the end of the session (Vista and later).
    /// </summary>
    public static void RegisterBlockShutdown(IntPtr handle, string reason)
    {
      NativeMethods.ShutdownBlockReasonCreate(handle, reason);
    }

    public static void RestartComputer()
    {
      NativeMethods.ExitWindowsEx(NativeConstants.EWX_REBOOT, 0);
    }

    public static void ShutdownComputer()
    {
      NativeMethods.ExitWindowsEx(NativeConstants.EWX_SHUTDOWN | NativeConstants.EWX_POWEROFF, 0);
    }

    public static void UnregisterBlockShutdown(IntPtr handle)
    {
      NativeMethods.ShutdownBlockReasonDestroy(handle);
    }

    /// <summary>
    /// Keeps the system awake until <see cref="AllowSleep"/> is called.
    /// </summary>
    public static void PreventSystemSleep()
    {
      _sleepPrevented = NativeMethods.SetThreadExecutionState(NativeConstants.ES_CONTINUOUS | NativeConstants.ES_SYSTEM_REQUIRED) != 0;
    }

    #endregion
  }
}
