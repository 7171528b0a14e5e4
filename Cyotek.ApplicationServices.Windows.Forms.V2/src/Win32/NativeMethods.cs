/*
 * Declares the user32 and shell32 functions that Win32Interop wraps: the focused window, its class
 * name, sending messages, and adding to the shell's recent documents.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Cyotek.Win32
{
  /// <summary>
  /// The window API calls of the edit commands and the window helpers.
  /// </summary>
  internal static class NativeMethods
  {
    #region Methods

    /// <summary>
    /// The return value is the number of characters copied, or 0 on failure.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

    [DllImport("user32.dll")]
    public static extern IntPtr GetFocus();

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

    /// <summary>
    /// The flags tell the shell how to read pv.
    /// </summary>
    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    public static extern void SHAddToRecentDocs(uint uFlags, string pv);

    #endregion
  }
}
