/*
 * Orders file operations by the folder they affect, using the destination path or the source when
 * the destination is null. For the first comparison a file is reduced to its containing folder, so
 * files sort beside their folder, and ties are then broken on full paths.
 */
using System.Collections.Generic;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Compares file operations by the directory they target, then by their full path.
  /// </summary>
  internal sealed class FileOperationPathComparer : IComparer<FileOperation>
  {
    public static readonly FileOperationPathComparer Instance = new FileOperationPathComparer();

    #region Methods

    public int Compare(FileOperation x, FileOperation y)
    {
      FileSystemObjectType xType;
      FileSystemObjectType yType;
      string xFullPath;
      string yFullPath;
      string xPath;
      string yPath;
      int result;

      xType = x.Type;
      yType = y.Type;
      xFullPath = x.Destination ?? x.Source;
      yFullPath = y.Destination ?? y.Source;
      xPath = xFullPath;
      yPath = yFullPath;

      if (xType == FileSystemObjectType.File)
      {
        xPath = this.GetDirectoryPart(xPath);
      }

      if (yType == FileSystemObjectType.File)
      {
        yPath = this.GetDirectoryPart(yPath);
      }

      // When either path holds any ASCII digit, StringLogicalComparer is used; otherwise the
      // compare is plain ordinal.
      result = ContainsDigit(xPath) || ContainsDigit(yPath) ? StringLogicalComparer.Compare(xPath, yPath) : string.CompareOrdinal(xPath, yPath);

      // Example: the file C:\a\x.txt and the directory C:\a both yield C:\a here, so the file's
      // full path is then compared against C:\a to break the tie.
      if (result == 0)
      {
        if (xType == FileSystemObjectType.File)
        {
          xPath = xFullPath;
        }

        if (yType == FileSystemObjectType.File)
        {
          yPath = yFullPath;
        }

        result = StringLogicalComparer.Compare(xPath, yPath);
      }

      return result;
    }

    private static bool ContainsDigit(string value)
    {
      bool result;

      result = false;

      if (!string.IsNullOrEmpty(value))
      {
        for (int i = 0; i < value.Length; i++)
        {
          char c;

          c = value[i];

          if (c >= '0' && c <= '9')
          {
            result = true;
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Cuts at the last separator to drop the file name. A path with no separator, or a null or
    /// empty path, comes back unchanged.
    /// </summary>
    private string GetDirectoryPart(string path)
    {
      if (!string.IsNullOrEmpty(path))
      {
        int index;

        index = path.LastIndexOfAny(global::Cyotek.IO.Path.DirectorySeparators);

        if (index != -1)
        {
          path = path.Substring(0, index);
        }
      }

      return path;
    }

    #endregion
  }
}
