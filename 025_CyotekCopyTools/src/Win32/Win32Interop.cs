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
