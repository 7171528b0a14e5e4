/*
 * Defines sequential-layout copies of Windows structures, so fields must keep this order and these
 * types for the native side to read and fill them. COMBOBOXINFO and SHFILEINFO are filled by calls
 * in NativeMethods, and DEV_BROADCAST_VOLUME matches the data that comes with a volume
 * device-change message.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyotek.Win32
{
  /// <summary>
  /// Windows structures used by the editors.
  /// </summary>
  internal static class NativeStructs
  {
    #region Nested Types

    [StructLayout(LayoutKind.Sequential)]
    public struct COMBOBOXINFO
    {
      public int cbSize;

      public RECT rcItem;

      public RECT rcButton;

      public int stateButton;

      public IntPtr hwndCombo;

      public IntPtr hwndEdit;

      public IntPtr hwndList;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DEV_BROADCAST_VOLUME
    {
      public int dbcv_size;

      public NativeConstants.DBT_DEVTYP dbcv_devicetype;

      public int dbcv_reserved;

      public int dbcv_unitmask;

      public short dbcv_flags;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
      public int left;

      public int top;

      public int right;

      public int bottom;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SHFILEINFO
    {
      public IntPtr hIcon;

      public int iIcon;

      public uint dwAttributes;

      /// <summary>
      /// Marshalled as fixed inline character buffers of 260 and 80 characters, wide characters
      /// because of the structure's Unicode CharSet.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
      public string szDisplayName;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
      public string szTypeName;
    }

    #endregion
  }
}
