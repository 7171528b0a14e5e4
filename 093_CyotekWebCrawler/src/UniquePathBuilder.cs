/*
 * Turns a base path, a folder path and a document name into a file path that stays under
 * MaxLength. When the path is too long, it shortens the folder first, then the file name. When
 * collisions are to be avoided, it tries "_1", "_2" and so on until no existing file or directory
 * has that name. GetPathSafePath expects folderPath to begin with basePath, because it cuts
 * basePath's length off the front.
 */
using System;
using System.Globalization;
using System.IO;

namespace Cyotek.Web.Crawler
{
  internal sealed class UniquePathBuilder
  {
    # region Constants

    private const int _pathSafeLength = 248;
    private const int _windowsMaximumLength = 260;

    #endregion

    #region Fields

    private int _maxLength;

    #endregion

    # region Constructors

    /// <summary>
    /// The default limit is 258 characters.
    /// </summary>
    public UniquePathBuilder() => _maxLength = 258;

    #endregion

    # region Public methods

    public int MaxLength
    {
      get { return _maxLength; }
      set { _maxLength = value; }
    }

    public string BuildUniquePath(string basePath, string folderPath, string documentName)
      => this.BuildUniquePathWithOptions(basePath, folderPath, documentName, CrawlOptions.None);

    public string BuildUniquePathWithOptions(string basePath, string folderPath, string documentName, CrawlOptions options)
    {
      if (string.IsNullOrEmpty(basePath))
        throw new ArgumentNullException(nameof(basePath));
      if (string.IsNullOrEmpty(folderPath))
        throw new ArgumentNullException(nameof(folderPath));
      if (string.IsNullOrEmpty(documentName))
        throw new ArgumentNullException(nameof(documentName));

      // The base path must be shorter than both MaxLength and 248. Otherwise there is no room left
      // for folders and names.
      if (basePath.Length >= this._maxLength || basePath.Length >= _pathSafeLength)
      {
        throw new ArgumentException(string.Format("The base path is too long. This combined with longest file name possible lead to paths that exceed {0} characters.", this._maxLength), nameof(basePath));
      }

      var fileName = Path.GetFileNameWithoutExtension(documentName);
      var extension = Path.GetExtension(documentName);
      var number = 0;
      var suffix = string.Empty;
      var avoidCollisions = (options & CrawlOptions.AvoidCollisions) != 0;
      int suffixLength;
      string target;
      bool exists;

      // Space set aside for the extension, an underscore and a number: 5 when there is no
      // extension, otherwise the extension's length plus 6. For example, ".html" gives 11.
      suffixLength = string.IsNullOrEmpty(extension) ? 5 : extension.Length + 6;

      // The folder is shortened when it alone would leave no room for the reserved suffix, or when
      // it reaches 248 characters.
      if (folderPath.Length >= this._maxLength - suffixLength || folderPath.Length >= _pathSafeLength)
        folderPath = GetPathSafePath(basePath, folderPath, suffixLength);

      do
      {
        target = Path.Combine(folderPath, fileName + suffix + extension);

        // Trims the file name so that folder, separator, name, suffix and extension fit. For
        // example, with MaxLength 258, a 250-character folder and ".htm", the budget is 258 − (250
        // + 4 + 1) = 3 characters of name.
        if (target.Length >= this._maxLength)
        {
          var maxLength = this._maxLength - (folderPath.Length + extension.Length + 1 + suffix.Length);
          var newFileName = fileName.Substring(0, maxLength).Trim();

          target = Path.Combine(folderPath, newFileName + suffix + extension);
        }

        // Without AvoidCollisions, the first candidate is returned even if the file already
        // exists.
        exists = avoidCollisions && (File.Exists(target) || Directory.Exists(target));

        if (exists)
        {
          // The counter only increases, so candidates run name_1, name_2 and so on. The loop goes
          // back to the length check, because a longer suffix can push the path over the limit.
          suffix = "_" + (++number).ToString(CultureInfo.InvariantCulture);
        }
      } while (exists);

      return target;
    }

    #endregion

    # region Private methods

    /// <summary>
    /// Rebuilds the folder from basePath plus the trimmed segments that follow it. It stops at the
    /// first segment that would reach the limit minus the reserved suffix, and drops that segment
    /// and all after it. The result always ends with a backslash.
    /// </summary>
    private string GetPathSafePath(string basePath, string folderPath, int suffixLength)
    {
      var path = folderPath.Substring(basePath.Length)
                           .Split(Cyotek.IO.Path.DirectorySeparators, StringSplitOptions.RemoveEmptyEntries);
      var builder = StringBuilderCache.Acquire(basePath.Length + folderPath.Length);

      builder.Append(basePath);

      if (!basePath.EndsWithAny(Cyotek.IO.Path.DirectorySeparators))
        builder.Append('\\');

      foreach (var folder in path)
      {
        var name = folder.Trim();

        if (builder.Length + name.Length + 1 >= this._maxLength - suffixLength)
        {
          break;
        }

        builder.Append(name);
        builder.Append('\\');
      }

      return StringBuilderCache.ToStringAndRelease(builder);
    }

    #endregion
  }
}
