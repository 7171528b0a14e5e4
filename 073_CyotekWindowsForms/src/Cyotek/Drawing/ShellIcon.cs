namespace Cyotek.Drawing
{
  using System;
  using System.Drawing;
  using System.Runtime.InteropServices;
  using Cyotek.Win32;

  /// <summary>Allows you to easily get the icon associated with a given file, folder or Uri.</summary>
  public static class ShellIcon
  {
    #region  Public Static Methods 

    /// <summary>Gets the icon for the specified file, resolving the icon from the file itself.</summary>
    /// <param name="name">The name of the file.</param>
    /// <param name="size">The size of icon to return.</param>
    /// <param name="linkOverlay">If specified, adds the link icon to the icon.</param>
    /// <returns>An <see cref="Icon"/> instance, or <c>null</c> if the icon cannot be obtained or the file does not exist.</returns>
    public static Icon GetFileIcon(string name, ShellIconSize size, bool linkOverlay)
    {
      // SHGFI_USEFILEATTRIBUTES makes the shell use the given attributes instead of accessing the
      // path. The icon then follows the name's extension, and the file need not exist.
      const NativeConstants.SHGFI DEFAULT_FLAGS = NativeConstants.SHGFI.SHGFI_USEFILEATTRIBUTES | NativeConstants.SHGFI.SHGFI_ICON;

      NativeConstants.SHGFI flags;

      flags = DEFAULT_FLAGS;
      if (linkOverlay)
      {
        flags |= NativeConstants.SHGFI.SHGFI_LINKOVERLAY;
      }

      // Any size other than Small yields the large icon.
      if (size == ShellIconSize.Small)
      {
        flags |= NativeConstants.SHGFI.SHGFI_SMALLICON;

      }
      else
      {
        flags |= NativeConstants.SHGFI.SHGFI_LARGEICON;
      }

      return GetIcon(name, NativeConstants.FILE_ATTRIBUTE.FILE_ATTRIBUTE_NORMAL, flags);
    }

    public static Icon GetFolderIcon(ShellIconSize size, ShellIconFolderState folderType)
    {
      // No name is passed, so only the directory attribute and flags decide the icon.
      return GetFolderIcon(null, size, folderType);
    }

    public static Icon GetFolderIcon(string name, ShellIconSize size, ShellIconFolderState folderType)
    {
      const NativeConstants.SHGFI DEFAULT_FLAGS = NativeConstants.SHGFI.SHGFI_USEFILEATTRIBUTES | NativeConstants.SHGFI.SHGFI_ICON;

      NativeConstants.SHGFI flags;

      flags = DEFAULT_FLAGS;
      if (folderType == ShellIconFolderState.Open)
      {
        flags |= NativeConstants.SHGFI.SHGFI_OPENICON;
      }

      if (size == ShellIconSize.Small)
      {
        flags |= NativeConstants.SHGFI.SHGFI_SMALLICON;

      }
      else
      {
        flags |= NativeConstants.SHGFI.SHGFI_LARGEICON;
      }

      return GetIcon(name, NativeConstants.FILE_ATTRIBUTE.FILE_ATTRIBUTE_DIRECTORY, flags);
    }

    #endregion

    #region  Implementation 

    private static Icon GetIcon(string name, NativeConstants.FILE_ATTRIBUTE folderState, NativeConstants.SHGFI flags)
    {
      Icon result;

      result = null;
      try
      {
        NativeStructs.SHFILEINFO file;

        file = new NativeStructs.SHFILEINFO();

        // With SHGFI_ICON, a zero return means the call failed and no icon handle was produced.
        if (NativeMethods.SHGetFileInfo(name, folderState, ref file, (uint)Marshal.SizeOf(file), flags) != IntPtr.Zero)
        {
          if (file.hIcon != IntPtr.Zero)
          {
            // Icon.FromHandle does not own the handle, so the icon is cloned before DestroyIcon
            // frees the shell's handle. Reversing the order would clone a destroyed icon, and
            // skipping DestroyIcon would leak it.
            result = (Icon)Icon.FromHandle(file.hIcon).Clone();
            NativeMethods.DestroyIcon(file.hIcon);
          }
        }
      }
      catch
      {
        // ignored
      }

      // Any failure, including an exception during interop, yields null.
      return result;
    }

    #endregion
  }
}
