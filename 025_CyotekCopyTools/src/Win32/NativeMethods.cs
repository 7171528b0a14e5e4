using System.Runtime.InteropServices;

namespace Cyotek.Win32
{
  /// <summary>
  /// P/Invoke declarations of the Windows calls this library makes.
  /// </summary>
  internal static class NativeMethods
  {
    #region Methods

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern uint SetThreadExecutionState(uint esFlags);

    #endregion
  }
}
