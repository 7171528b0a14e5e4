/*
 * Represents a file on the local file system and works like the directory entry, adding the file
 * size. An entry created from enumerated FileData copies its metadata and clears RefreshRequired.
 * An entry created by name gets its metadata from Refresh, which calls GetFileAttributesEx on the
 * full path before calling the base implementation.
 */
using System.IO;
using Cyotek.IO;
using Cyotek.Win32;

namespace Cyotek.CopyTools.EndPoint.Local
{
  internal sealed class LocalFileEntry : FileEntry
  {
    #region Constructors

    public LocalFileEntry(string name)
      : this(null, name)
    {
    }

    public LocalFileEntry(DirectoryEntry parent, string name)
      : base(parent, name)
    {
    }

    internal LocalFileEntry(DirectoryEntry parent, FileData data)
      : this(parent, data.Name)
    {
      this.Attributes = data.Attributes;
      this.CreationTimeUtc = data.CreationTimeUtc;
      this.LastAccessTimeUtc = data.LastAccessTimeUtc;
      this.LastWriteTimeUtc = data.LastWriteTimeUtc;
      this.Size = data.Size;
      this.Exists = data.Exists;
      // Marks the copied data as current, so the entry does not query the file again.
      this.RefreshRequired = false;
    }
    #endregion

    #region Properties

    protected override char DirectorySeparator
    {
      get { return System.IO.Path.DirectorySeparatorChar; }
    }
    #endregion

    #region Methods

    protected override void Refresh()
    {
      NativeStructs.WIN32_FILE_ATTRIBUTE_DATA data;

      // When the query fails no property is changed here, and base.Refresh runs either way.
      if (NativeMethods.GetFileAttributesEx(this.FullPath, NativeConstants.GET_FILEEX_INFO_LEVELS.GET_FILEEX_INFO_STANDARD, out data))
      {
        this.Attributes = (FileAttributes)data.dwFileAttributes;
        this.CreationTimeUtc = Win32Interop.ConvertFileTime(data.ftCreationTime_dwHighDateTime, data.ftCreationTime_dwLowDateTime);
        this.LastAccessTimeUtc = Win32Interop.ConvertFileTime(data.ftLastAccessTime_dwHighDateTime, data.ftLastAccessTime_dwLowDateTime);
        this.LastWriteTimeUtc = Win32Interop.ConvertFileTime(data.ftLastWriteTime_dwHighDateTime, data.ftLastWriteTime_dwLowDateTime);
        // The size arrives as two 32-bit halves, which are joined into one value.
        this.Size = Win32Interop.CombineWords((uint)data.nFileSizeHigh, (uint)data.nFileSizeLow);
        this.Exists = true;
      }

      base.Refresh();
    }
    #endregion
  }
}
