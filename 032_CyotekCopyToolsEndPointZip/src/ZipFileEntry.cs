using System.IO;
using Ionic.Zip;

namespace Cyotek.CopyTools.EndPoint.Zip
{
  /// <summary>
  /// Represents a file contained within a zip archive.
  /// </summary>
  /// <seealso cref="FileEntry" />
  internal sealed class ZipFileEntry : FileEntry
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ZipFileEntry"/> class using the specified path.
    /// </summary>
    /// <param name="path">The path of this file.</param>
    public ZipFileEntry(string path)
      : this((DirectoryEntry)null, path)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ZipFileEntry"/> class using the specified parent entry and path .
    /// </summary>
    /// <param name="parent">The parent entry.</param>
    /// <param name="path">The path of this file.</param>
    internal ZipFileEntry(DirectoryEntry parent, string path)
      : base(parent, GetFilename(parent, path))
    {
    }

    /// <summary>
    /// Initializes a file entry that represents the specified zip entry.
    /// </summary>
    /// <param name="parent">The parent entry.</param>
    /// <param name="entry">The <see cref="Ionic.Zip.ZipEntry"/> used to populate this entry.</param>
    internal ZipFileEntry(DirectoryEntry parent, Ionic.Zip.ZipEntry entry)
      : this(parent, entry, entry.FileName)
    {
    }

    /// <summary>
    /// Initializes a file entry that represents the specified zip entry, using the specified file name.
    /// </summary>
    /// <param name="parent">The parent entry.</param>
    /// <param name="entry">The <see cref="Ionic.Zip.ZipEntry"/> used to populate this entry.</param>
    /// <param name="fileName">The name of the file.</param>
    internal ZipFileEntry(DirectoryEntry parent, Ionic.Zip.ZipEntry entry, string fileName)
      : this(parent, GetFilename(parent, fileName))
    {
      // GetFilename runs twice on this path, here and in the chained constructor. That is harmless
      // because the first result holds no separators.
      if (entry != null)
      {
        this.Attributes = entry.Attributes;
        this.CreationTimeUtc = entry.CreationTime;
        this.LastWriteTimeUtc = entry.ModifiedTime;
        this.LastAccessTimeUtc = entry.AccessedTime;
        // The uncompressed size, not the number of bytes stored in the archive.
        this.Size = entry.UncompressedSize;
        this.Exists = true;
      }
      else
      {
        this.Exists = false;
      }

      // Cleared whether or not the entry exists, so these values count as current.
      this.RefreshRequired = false;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ZipFileEntry"/> class using the specified zip entry and path.
    /// </summary>
    /// <param name="entry">The <see cref="ZipEntry"/> associated with this directory.</param>
    /// <param name="path">The path of this file.</param>
    internal ZipFileEntry(ZipEntry entry, string path)
      : this(null, entry, path)
    { }

    #endregion

    #region Methods

    /// <summary>
    /// Extracts the filename from the full path.
    /// </summary>
    /// <param name="parent">The parent entry.</param>
    /// <param name="filename">The full path and filename.</param>
    /// <returns>The filename.</returns>
    private static string GetFilename(DirectoryEntry parent, string filename)
    {
      // The name is trimmed only when there is a parent. With a parent, "docs/readme.txt" becomes
      // "readme.txt". Without one, the full path is kept.
      if (parent != null && !string.IsNullOrEmpty(filename))
      {
        int index;

        index = filename.LastIndexOfAny(Cyotek.IO.Path.DirectorySeparators);
        if (index != -1)
        {
          filename = filename.Substring(index + 1);
        }
      }

      return filename;
    }

    #endregion
  }
}
