using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Cyotek.IO
{
  /// <summary>
  /// Folder helpers: protected system folders and multi-mask file searches.
  /// </summary>
  public static class Directory
  {
    #region Static Methods

    public static DirectoryInfo CreateDirectory(string path)
    {
      return System.IO.Directory.CreateDirectory(path);
    }

    public static bool Exists(string path)
    {
      return System.IO.Directory.Exists(path);
    }

    public static IEnumerable<string> GetFiles(string path, string masks)
    {
      return GetFiles(path, masks, SearchOption.TopDirectoryOnly);
    }

    /// <summary>
    /// Files matching any of the masks (separated by semicolons), each file once, in the order found.
    /// </summary>
    public static IEnumerable<string> GetFiles(string path, string masks, SearchOption searchOption)
    {
      string[] patterns;

      patterns = string.IsNullOrEmpty(masks) ? new[] { "*" } : masks.Split(Path.PathSeparators, StringSplitOptions.RemoveEmptyEntries);

      return patterns.SelectMany(pattern => System.IO.Directory.EnumerateFiles(path, pattern.Trim(), searchOption)).Distinct(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// True when path lies in a system folder (program files, Windows) that ordinary users cannot
    /// write to.
    /// </summary>
    public static bool IsProtectedFolder(string path)
    {
      string fullPath;

      fullPath = System.IO.Path.GetFullPath(path).TrimEnd(Path.DirectorySeparators) + System.IO.Path.DirectorySeparatorChar;

      foreach (Environment.SpecialFolder folder in new[] { Environment.SpecialFolder.ProgramFiles, Environment.SpecialFolder.ProgramFilesX86, Environment.SpecialFolder.Windows, Environment.SpecialFolder.System })
      {
        string protectedPath;

        protectedPath = Environment.GetFolderPath(folder);

        if (!string.IsNullOrEmpty(protectedPath) && fullPath.StartsWith(protectedPath.TrimEnd(Path.DirectorySeparators) + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
        {
          return true;
        }
      }

      return false;
    }

    #endregion
  }
}
