/*
 * Flag values for the shell's SHGetFileInfo call: attributes describing a path, and options
 * choosing which icon is returned.
 */
using System;

namespace Cyotek.Win32
{
  internal static class NativeConstants
  {
    #region Nested Types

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
      /// <summary>
      /// With this flag the shell works from the given attributes rather than reading the path from
      /// disk.
      /// </summary>
      SHGFI_USEFILEATTRIBUTES = 0x10,
      SHGFI_ICON = 0x100
    }

    #endregion Nested Types
  }
}
