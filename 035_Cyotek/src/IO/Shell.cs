/*
 * Performs copy, move and delete through the shell's SHFileOperation. Each call builds the
 * operation structure and turns a non-zero result into a Win32Exception carrying that code. Path
 * strings get two trailing NULs because the API reads a list of NUL-separated names ended by an
 * empty one. EmptyFolder deletes a folder's entries one by one, through the shell when the recycle
 * bin flag is set and directly otherwise.
 */
using System.ComponentModel;
using Cyotek.Win32;

namespace Cyotek.IO
{
  /// <summary>
  /// File operations through the Windows shell (SHFileOperation), which can use the recycle bin.
  /// </summary>
  public static class Shell
  {
    #region Static Methods

    public static void Delete(string path, bool useRecycleBin)
    {
      NativeStructs.SHFILEOPSTRUCT operation;
      ShellOperationFlags flags;
      int result;

      // Suppresses progress, confirmation and error dialogs, so any failure surfaces only through
      // the return code.
      flags = ShellOperationFlags.Silent | ShellOperationFlags.NoConfirmation | ShellOperationFlags.NoErrorUi;

      if (useRecycleBin)
      {
        flags |= ShellOperationFlags.UseRecycleBin;
      }

      operation = new NativeStructs.SHFILEOPSTRUCT
                  {
                    wFunc = NativeConstants.FO_DELETE,
                    pFrom = path + "\0\0",
                    fFlags = (ushort)flags
                  };

      result = NativeMethods.SHFileOperation(ref operation);

      if (result != 0)
      {
        throw new Win32Exception(result);
      }
    }

    /// <summary>
    /// Deletes everything inside the folder, keeping the folder itself.
    /// </summary>
    public static void Copy(string from, string to)
    {
      // The default flags show no dialogs and create needed folders without asking.
      Copy(from, to, ShellOperationFlags.Silent | ShellOperationFlags.NoConfirmation | ShellOperationFlags.NoConfirmMkDir | ShellOperationFlags.NoErrorUI);
    }

    public static void Copy(string from, string to, ShellOperationFlags flags)
    {
      Run(NativeConstants.FO_COPY, from, to, flags);
    }

    public static void Delete(string path, ShellOperationFlags flags)
    {
      // Delete has no destination, so pTo stays null.
      Run(NativeConstants.FO_DELETE, path, null, flags);
    }

    public static void Move(string from, string to, ShellOperationFlags flags)
    {
      Run(NativeConstants.FO_MOVE, from, to, flags);
    }

    public static void EmptyFolder(string path, ShellOperationFlags flags)
    {
      foreach (string entry in System.IO.Directory.EnumerateFileSystemEntries(path))
      {
        // The flag is checked for each entry. Only the recycle-bin path goes through the shell,
        // and it uses fixed silent flags instead of the caller's.
        if ((flags & ShellOperationFlags.UseRecycleBin) != 0)
        {
          Delete(entry, true);
        }
        else if (System.IO.Directory.Exists(entry))
        {
          // The true argument removes the subfolder with all its contents.
          System.IO.Directory.Delete(entry, true);
        }
        else
        {
          System.IO.File.Delete(entry);
        }
      }
    }

    private static void Run(uint function, string from, string to, ShellOperationFlags flags)
    {
      NativeStructs.SHFILEOPSTRUCT operation;
      int result;

      // A null destination is kept null rather than being given terminators.
      operation = new NativeStructs.SHFILEOPSTRUCT
                  {
                    wFunc = function,
                    pFrom = from + "\0\0",
                    pTo = to == null ? null : to + "\0\0",
                    fFlags = (ushort)flags
                  };

      result = NativeMethods.SHFileOperation(ref operation);

      if (result != 0)
      {
        throw new Win32Exception(result);
      }
    }

    #endregion
  }
}
