/*
 * Mirrors the Windows SDK values the editors pass or compare: device-change broadcast codes and
 * the volume device type, file attribute and SHGetFileInfo flags, and two window message numbers.
 * The flag enums carry [Flags], so members combine with | into one argument.
 */
using System;

namespace Cyotek.Win32
{
  /// <summary>
  /// Windows constants used by the editors.
  /// </summary>
  internal static class NativeConstants
  {
    #region Nested Types

    public enum DBT
    {
      DEVICEARRIVAL = 0x8000,

      DEVICEREMOVECOMPLETE = 0x8004
    }

    public enum DBT_DEVTYP
    {
      DEVTYP_VOLUME = 0x2
    }

    [Flags]
    public enum FILE_ATTRIBUTE : uint
    {
      FILE_ATTRIBUTE_DIRECTORY = 0x10,

      FILE_ATTRIBUTE_NORMAL = 0x80
    }

    [Flags]
    public enum SHGFI : uint
    {
      SHGFI_SMALLICON = 0x1,

      SHGFI_OPENICON = 0x2,

      SHGFI_USEFILEATTRIBUTES = 0x10,

      SHGFI_ICON = 0x100
    }

    public enum WM
    {
      KILLFOCUS = 0x0008,

      SETTEXT = 0x000C
    }

    #endregion
  }
}
