using System;
using System.Runtime.InteropServices;

namespace Cyotek.Win32
{
  /// <summary>
  /// Windows functions that the GifAnimator shell calls.
  /// </summary>
  internal static class NativeMethods
  {
    #region Methods

    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool SetForegroundWindow(IntPtr hWnd);

    #endregion
  }
}
