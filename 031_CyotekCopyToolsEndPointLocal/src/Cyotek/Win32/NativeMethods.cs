/*
 * P/Invoke declarations for kernel32's DeleteFile and GetFileAttributesEx, with the enum and
 * struct the second call needs. Both return false on failure, and SetLastError lets
 * Marshal.GetLastWin32Error read the Windows error code afterwards.
 */
using System.Runtime.InteropServices;

namespace Cyotek.Win32
{
  /// <summary>
  /// P/Invoke declarations of the Windows calls the local end point makes.
  /// </summary>
  internal static class NativeMethods
  {
    #region Methods

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool DeleteFile(string lpFileName);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool GetFileAttributesEx(string lpFileName, NativeConstants.GET_FILEEX_INFO_LEVELS fInfoLevelId, out NativeStructs.WIN32_FILE_ATTRIBUTE_DATA lpFileInformation);

    #endregion
  }

  internal static class NativeConstants
  {
    #region Nested Types

    public enum GET_FILEEX_INFO_LEVELS
    {
      /// <summary>
      /// The standard level, which fills a WIN32_FILE_ATTRIBUTE_DATA.
      /// </summary>
      GET_FILEEX_INFO_STANDARD = 0
    }

    #endregion
  }

  internal static class NativeStructs
  {
    #region Nested Types

    /// <summary>
    /// Sequential layout keeps the fields in native order. Each FILETIME is split into its low and
    /// high 32-bit halves.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WIN32_FILE_ATTRIBUTE_DATA
    {
      public int dwFileAttributes;

      public int ftCreationTime_dwLowDateTime;

      public int ftCreationTime_dwHighDateTime;

      public int ftLastAccessTime_dwLowDateTime;

      public int ftLastAccessTime_dwHighDateTime;

      public int ftLastWriteTime_dwLowDateTime;

      public int ftLastWriteTime_dwHighDateTime;

      /// <summary>
      /// The size is (high &lt;&lt; 32) | low, with both halves taken as unsigned. Because these
      /// fields are int, cast low to uint first, so a low of -1 means 4294967295. For example, high
      /// 1 and low 0 give 4294967296 bytes.
      /// </summary>
      public int nFileSizeHigh;

      public int nFileSizeLow;
    }

    #endregion
  }
}
