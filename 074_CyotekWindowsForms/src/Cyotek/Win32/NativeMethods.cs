/*
 * Imports shell32's SHGetFileInfo, which fills a SHFILEINFO for a path; cbFileInfo must be the
 * marshalled size of that struct.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyotek.Win32
{
  internal static class NativeMethods
  {
    #region Methods

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr SHGetFileInfo(string pszPath, NativeConstants.FILE_ATTRIBUTE dwFileAttributes, ref NativeStructs.SHFILEINFO psfi, uint cbFileInfo, NativeConstants.SHGFI uFlags);

    #endregion Methods
  }
}
