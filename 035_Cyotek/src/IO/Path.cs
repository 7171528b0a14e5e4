using System;
using System.Linq;

namespace Cyotek.IO
{
  /// <summary>
  /// Path helpers beyond System.IO.Path: separators, relative/absolute conversion, random and
  /// extended-length names.
  /// </summary>
  public static class Path
  {
    #region Constants

    private const string ExtendedPathPrefix = @"\\?\";

    private const string ExtendedUncPrefix = @"\\?\UNC\";

    #endregion

    #region Static Fields

    public static readonly char AltDirectorySeparatorChar = System.IO.Path.AltDirectorySeparatorChar;

    public static readonly char DirectorySeparatorChar = System.IO.Path.DirectorySeparatorChar;

    public static readonly char[] DirectorySeparators = { '\\', '/' };

    public static readonly char[] PathSeparators = { ';', System.IO.Path.PathSeparator };

    #endregion

    #region Static Properties

    public static string TemporaryPath
    {
      get { return System.IO.Path.GetTempPath(); }
    }

    #endregion

    #region Static Methods

    public static string Combine(string path1, string path2)
    {
      return System.IO.Path.Combine(path1, path2);
    }

    /// <summary>
    /// Joins two parts of a path with the given separator (for paths of other systems, such as FTP).
    /// </summary>
    public static string Combine(string path1, string path2, char separator)
    {
      return string.IsNullOrEmpty(path1) ? path2 : string.IsNullOrEmpty(path2) ? path1 : path1.TrimEnd(separator) + separator + path2;
    }

    /// <summary>
    /// Whether the volume holding the path has the given label.
    /// </summary>
    public static bool DoesVolumeLabelMatch(string path, string label)
    {
      return !IsUncPath(path) && IsDeviceReady(path) && string.Equals(new System.IO.DriveInfo(System.IO.Path.GetPathRoot(path)).VolumeLabel, label, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Whether the drive or share holding the path can be read.
    /// </summary>
    public static bool IsDeviceReady(string path)
    {
      string root;

      root = string.IsNullOrEmpty(path) ? null : System.IO.Path.GetPathRoot(path);

      return !string.IsNullOrEmpty(root) && (IsUncPath(root) ? IsUncDeviceReady(root) : new System.IO.DriveInfo(root).IsReady);
    }

    /// <summary>
    /// The file name itself when no such file exists, else the first free "name (n).ext" beside it.
    /// </summary>
    public static string NextAvailableFileName(string fileName)
    {
      string result;

      result = fileName;

      for (int i = 1; System.IO.File.Exists(result) || System.IO.Directory.Exists(result); i++)
      {
        result = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fileName) ?? string.Empty, System.IO.Path.GetFileNameWithoutExtension(fileName) + " (" + i + ")" + System.IO.Path.GetExtension(fileName));
      }

      return result;
    }

    public static bool IsUncDeviceReady(string path)
    {
      return IsUncPath(path) && System.IO.Directory.Exists(System.IO.Path.GetPathRoot(path));
    }

    /// <summary>
    /// The first non-empty directory among the values: a value that is a directory itself, else its directory part.
    /// </summary>
    public static string GetFirstDirectoryName(params string[] values)
    {
      return values.Where(value => !string.IsNullOrEmpty(value)).Select(value => System.IO.Directory.Exists(value) ? value : System.IO.Path.GetDirectoryName(value)).FirstOrDefault(value => !string.IsNullOrEmpty(value));
    }

    /// <summary>
    /// Gives the \\?\ form of a drive or UNC path so that native calls keep trailing spaces and
    /// accept long names; other paths are returned as they are.
    /// </summary>
    public static string ConvertToExtendedPath(string path)
    {
      if (string.IsNullOrEmpty(path) || path.StartsWith(ExtendedPathPrefix, StringComparison.Ordinal))
      {
        return path;
      }

      if (IsUncPath(path))
      {
        return ExtendedUncPrefix + path.Substring(2);
      }

      if (path.Length > 2 && path[1] == ':' && char.IsLetter(path[0]) && (path[2] == '\\' || path[2] == '/'))
      {
        return ExtendedPathPrefix + path;
      }

      return path;
    }

    public static string GetAbsoluteFileName(string basePath, string fileName)
    {
      return GetAbsolutePath(basePath, fileName);
    }

    public static string GetAbsolutePath(string basePath, string path)
    {
      if (string.IsNullOrEmpty(path) || System.IO.Path.IsPathRooted(path) || string.IsNullOrEmpty(basePath))
      {
        return path;
      }

      return System.IO.Path.GetFullPath(System.IO.Path.Combine(basePath, path));
    }

    public static string GetDirectoryName(string path)
    {
      return System.IO.Path.GetDirectoryName(path);
    }

    public static string GetExtension(string path)
    {
      return System.IO.Path.GetExtension(path);
    }

    public static string GetFileName(string path)
    {
      return System.IO.Path.GetFileName(path);
    }

    public static string GetRandomFileName(string path)
    {
      return System.IO.Path.Combine(path, System.IO.Path.GetRandomFileName());
    }

    public static string GetRandomFileName(string path, string extension)
    {
      return System.IO.Path.ChangeExtension(GetRandomFileName(path), extension);
    }

    public static string GetRelativeDirectoryName(string basePath, string path)
    {
      return GetRelativeFileName(basePath, path);
    }

    /// <summary>
    /// Gives fileName relative to the folder basePath, or fileName unchanged when the two share no
    /// root.
    /// </summary>
    public static string GetRelativeFileName(string basePath, string fileName)
    {
      Uri baseUri;
      Uri fileUri;

      if (string.IsNullOrEmpty(basePath) || string.IsNullOrEmpty(fileName) || !System.IO.Path.IsPathRooted(fileName))
      {
        return fileName;
      }

      if (!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
      {
        basePath += System.IO.Path.DirectorySeparatorChar;
      }

      baseUri = new Uri(System.IO.Path.GetFullPath(basePath));
      fileUri = new Uri(System.IO.Path.GetFullPath(fileName));

      if (baseUri.Scheme != fileUri.Scheme || !string.Equals(baseUri.Host, fileUri.Host, StringComparison.OrdinalIgnoreCase))
      {
        return fileName;
      }

      return Uri.UnescapeDataString(baseUri.MakeRelativeUri(fileUri).ToString()).Replace('/', System.IO.Path.DirectorySeparatorChar);
    }

    /// <summary>
    /// Replaces characters not allowed in a file name with underscores.
    /// </summary>
    public static string GetSafeName(string name)
    {
      char[] invalid;
      char[] result;

      invalid = System.IO.Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
      result = name.ToCharArray();

      for (int i = 0; i < result.Length; i++)
      {
        if (Array.IndexOf(invalid, result[i]) != -1)
        {
          result[i] = '_';
        }
      }

      return new string(result);
    }

    /// <summary>
    /// False when the item cannot be read: a folder whose entries cannot be listed, or an item that
    /// is gone.
    /// </summary>
    public static bool HasAccess(System.IO.FileSystemInfo info)
    {
      try
      {
        if (info is System.IO.DirectoryInfo directory)
        {
          directory.EnumerateFileSystemInfos().FirstOrDefault();
        }

        return info.Exists;
      }
      catch (Exception ex) when (ex is UnauthorizedAccessException || ex is System.IO.IOException)
      {
        return false;
      }
    }

    /// <summary>
    /// Whether the path names an existing folder.
    /// </summary>
    public static bool IsFolder(string path)
    {
      return System.IO.Directory.Exists(path);
    }

    /// <summary>
    /// Whether path lies inside the folder basePath (or is that folder).
    /// </summary>
    public static bool IsSubFolder(string basePath, string path)
    {
      string folder;
      string fullPath;

      folder = System.IO.Path.GetFullPath(basePath).TrimEnd(DirectorySeparators);
      fullPath = System.IO.Path.GetFullPath(path);

      return fullPath.Length == folder.Length ? string.Equals(fullPath, folder, StringComparison.OrdinalIgnoreCase) : fullPath.StartsWith(folder, StringComparison.OrdinalIgnoreCase) && Array.IndexOf(DirectorySeparators, fullPath[folder.Length]) != -1;
    }

    /// <summary>
    /// The first of "path (2)", "path (3)" ... that names no file or folder.
    /// </summary>
    public static string NextAvailableDirectoryName(string path)
    {
      string result;
      int index;

      index = 2;

      do
      {
        result = path + " (" + index++ + ")";
      } while (System.IO.File.Exists(result) || System.IO.Directory.Exists(result));

      return result;
    }

    /// <summary>
    /// Whether the path is too long for a Windows folder (248 characters or more).
    /// </summary>
    public static bool IsLongPath(string path)
    {
      return path != null && path.Length >= 248;
    }

    public static bool IsUncPath(string path)
    {
      return !string.IsNullOrEmpty(path) && path.Length > 2 && path.StartsWith(@"\\", StringComparison.Ordinal) && path[2] != '?' && path[2] != '.';
    }

    public static bool IsValidFileName(string name)
    {
      return !string.IsNullOrWhiteSpace(name) && name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) == -1 && name.IndexOfAny(DirectorySeparators) == -1;
    }

    /// <summary>
    /// True for a rooted path without characters that paths may not hold.
    /// </summary>
    public static bool IsValidFullPath(string path)
    {
      return !string.IsNullOrWhiteSpace(path) && path.IndexOfAny(System.IO.Path.GetInvalidPathChars()) == -1 && System.IO.Path.IsPathRooted(path);
    }

    /// <summary>
    /// A relative path rooted at the folder of the given file; a rooted path, or one without that file, is returned as it is.
    /// </summary>
    public static string TryRootPath(string path, string relativeToFileName)
    {
      return string.IsNullOrEmpty(relativeToFileName) ? path : GetAbsolutePath(System.IO.Path.GetDirectoryName(relativeToFileName), path);
    }

    #endregion
  }
}
