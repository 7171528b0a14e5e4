/*
 * Represents a directory on the local file system. An entry built from enumerated FileData copies
 * its attributes and times, so it needs no lookup. An entry built by name is filled in by Refresh,
 * which queries GetFileAttributesEx for the full path and then defers to the base implementation.
 */
using System.IO;
using Cyotek.IO;
using Cyotek.Win32;

namespace Cyotek.CopyTools.EndPoint.Local
{
  internal sealed class LocalDirectoryEntry : DirectoryEntry
  {
    #region Constructors

    public LocalDirectoryEntry(string name)
      : this(null, name)
    {
    }

    public LocalDirectoryEntry(DirectoryEntry parent, string name)
      : base(parent, name)
    {
    }

    internal LocalDirectoryEntry(DirectoryEntry parent, FileData data)
      : this(parent, data.Name)
    {
      this.Attributes = data.Attributes;
      this.CreationTimeUtc = data.CreationTimeUtc;
      this.LastAccessTimeUtc = data.LastAccessTimeUtc;
      this.LastWriteTimeUtc = data.LastWriteTimeUtc;
      this.Exists = data.Exists;
      // The values are already current, so clearing the flag avoids a second query to the
      // operating system.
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

      // When the query fails nothing is assigned here and earlier values remain; base.Refresh
      // still runs in both cases.
      if (NativeMethods.GetFileAttributesEx(this.FullPath, NativeConstants.GET_FILEEX_INFO_LEVELS.GET_FILEEX_INFO_STANDARD, out data))
      {
        this.Attributes = (FileAttributes)data.dwFileAttributes;
        // Each time is stored as separate high and low words, which are converted into a UTC
        // value.
        this.CreationTimeUtc = Win32Interop.ConvertFileTime(data.ftCreationTime_dwHighDateTime, data.ftCreationTime_dwLowDateTime);
        this.LastAccessTimeUtc = Win32Interop.ConvertFileTime(data.ftLastAccessTime_dwHighDateTime, data.ftLastAccessTime_dwLowDateTime);
        this.LastWriteTimeUtc = Win32Interop.ConvertFileTime(data.ftLastWriteTime_dwHighDateTime, data.ftLastWriteTime_dwLowDateTime);
        this.Exists = true;
      }

      base.Refresh();
    }
    #endregion
  }
}
