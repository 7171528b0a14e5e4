using System;
using Ionic.Zip;

namespace Cyotek.CopyTools.EndPoint.Zip
{
  /// <summary>
  /// Represents a directory contained within a zip file archive.
  /// </summary>
  internal sealed class ZipDirectoryEntry : DirectoryEntry
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ZipDirectoryEntry"/> class using the specified path.
    /// </summary>
    /// <param name="parent">The parent entry.</param>
    /// <param name="path">The path of this directory.</param>
    public ZipDirectoryEntry(DirectoryEntry parent, string path)
      : base(parent, GetAdjustedPath(path))
    {
      // Built from a path alone: marked as a directory, with Exists left to the base class.
      this.Attributes = System.IO.FileAttributes.Directory;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ZipDirectoryEntry"/> class using the specified zip entry.
    /// </summary>
    /// <param name="parent">The parent entry.</param>
    /// <param name="entry">The <see cref="Ionic.Zip.ZipEntry"/> associated with this directory.</param>
    internal ZipDirectoryEntry(DirectoryEntry parent, Ionic.Zip.ZipEntry entry)
      : this(parent, entry, entry.FileName)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ZipDirectoryEntry"/> class using the specified zip entry and path.
    /// </summary>
    /// <param name="parent">The parent entry.</param>
    /// <param name="entry">The <see cref="Ionic.Zip.ZipEntry"/> associated with this directory.</param>
    /// <param name="path">The path of this directory.</param>
    internal ZipDirectoryEntry(DirectoryEntry parent, Ionic.Zip.ZipEntry entry, string path)
      : base(parent, GetAdjustedPath(path))
    {
      // A null entry gives a placeholder that does not exist yet.
      if (entry != null)
      {
        // The entry's stored attributes replace any defaults.
        this.Attributes = entry.Attributes;
        this.CreationTimeUtc = entry.CreationTime;
        this.LastWriteTimeUtc = entry.ModifiedTime;
        this.LastAccessTimeUtc = entry.AccessedTime;
        this.Exists = true;
      }
      else
      {
        this.Exists = false;
      }

      // Cleared in both branches, so the values set above count as current without another query.
      this.RefreshRequired = false;
    }

    internal ZipDirectoryEntry()
      : this((string)null)
    {
    }

    internal ZipDirectoryEntry(string path)
      : base(null, GetAdjustedPath(path))
    {
      this.Attributes = System.IO.FileAttributes.Directory;
    }

    internal ZipDirectoryEntry(Ionic.Zip.ZipEntry entry)
      : this(entry, entry.FileName)
    {
    }

    internal ZipDirectoryEntry(Ionic.Zip.ZipEntry entry, string path)
      : this(null, entry, path)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns the path name with any trailing slashes removed.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns>The path.</returns>
    private static string GetAdjustedPath(string path)
    {
      // Null or empty paths are returned unchanged.
      if (!String.IsNullOrEmpty(path))
      {
        // Folder entries end with '/', for example "docs/sub/" becomes "docs/sub". Only one
        // trailing '/' is removed, so "a//" becomes "a/". A trailing '\' is kept.
        if (path[path.Length - 1] == '/')
        {
          path = path.Substring(0, path.Length - 1);
        }
      }

      return path;
    }

    #endregion
  }
}
