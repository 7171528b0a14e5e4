/*
 * Declares three Windows calls for the editors: GetComboBoxInfo fills a COMBOBOXINFO whose cbSize
 * must be set before the call, SendMessage passes both message parameters by reference, and
 * SHGetFileInfo fills a SHFILEINFO whose size goes in cbFileInfo.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyotek.Win32
{
  /// <summary>
  /// P/Invoke declarations of the Windows calls the editors make.
  /// </summary>
  internal static class NativeMethods
  {
    #region Methods

    [DllImport("user32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool GetComboBoxInfo(IntPtr hWnd, ref NativeStructs.COMBOBOXINFO pcbi);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr SendMessage(IntPtr hWnd, int msg, ref IntPtr wParam, ref IntPtr lParam);

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr SHGetFileInfo(string pszPath, NativeConstants.FILE_ATTRIBUTE dwFileAttributes, ref NativeStructs.SHFILEINFO psfi, uint cbFileInfo, NativeConstants.SHGFI uFlags);

    #endregion
  }
}
