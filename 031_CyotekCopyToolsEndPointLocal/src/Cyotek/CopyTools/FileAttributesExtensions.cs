/*
 * Adds a FileAttributes test that passes only when every requested flag bit is set, so an empty
 * flags value always passes.
 */
using System.IO;
using Cyotek.Win32;

namespace Cyotek.CopyTools
{
  internal static class FileAttributesExtensions
  {
    #region Methods

    public static bool HasAllFlags(this FileAttributes attributes, FileAttributes flags)
    {
      return (attributes & flags) == flags;
    }
    #endregion
  }
}
