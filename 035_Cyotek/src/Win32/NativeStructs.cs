/*
 * Sequential Unicode layouts of the Win32 WIN32_FIND_DATA and SHFILEOPSTRUCT structures, so the
 * wide-character functions can fill and read them field by field.
 */
using System.IO;
using System.Runtime.InteropServices;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

namespace Cyotek.Win32
{
  /// <summary>
  /// Windows structures used with <see cref="NativeMethods"/>.
  /// </summary>
  internal static class NativeStructs
  {
    #region Structs

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct WIN32_FIND_DATA
    {
      public FileAttributes dwFileAttributes;

      public FILETIME ftCreationTime;

      public FILETIME ftLastAccessTime;

      public FILETIME ftLastWriteTime;

      /// <summary>
      /// The 64-bit file size is split in two: size = ((long)nFileSizeHigh &lt;&lt; 32) |
      /// nFileSizeLow, so high 1 and low 0 mean 4294967296 bytes.
      /// </summary>
      public uint nFileSizeHigh;

      public uint nFileSizeLow;

      public uint dwReserved0;

      public uint dwReserved1;

      /// <summary>
      /// A fixed inline buffer of 260 characters, matching MAX_PATH.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
      public string cFileName;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
      public string cAlternateFileName;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SHFILEOPSTRUCT
    {
      public System.IntPtr hwnd;

      public uint wFunc;

      /// <summary>
      /// Windows reads pFrom and pTo as lists of null-terminated paths that end with an extra null,
      /// so callers must add that terminator.
      /// </summary>
      public string pFrom;

      public string pTo;

      public ushort fFlags;

      [MarshalAs(UnmanagedType.Bool)]
      public bool fAnyOperationsAborted;

      public System.IntPtr hNameMappings;

      public string lpszProgressTitle;
    }

    #endregion
  }
}
