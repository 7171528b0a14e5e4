/*
 * The SHFILEINFO layout that SHGetFileInfo fills; sequential layout and Unicode strings match the
 * native struct.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyotek.Win32
{
  internal static class NativeStructs
  {
    #region Nested Types

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SHFILEINFO
    {
      public IntPtr hIcon;
      public int iIcon;
      public uint dwAttributes;
      /// <summary>
      /// Fixed inline buffers of 260 and 80 characters, as in the native struct.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
      public string szDisplayName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
      public string szTypeName;
    }

    #endregion Nested Types
  }
}
