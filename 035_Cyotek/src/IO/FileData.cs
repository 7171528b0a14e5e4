/*
 * Captures one native find result as a record with UTC times, a 64-bit size and the folder it was
 * found in. Only ErrorCode can change afterwards, and Exists stays true while ErrorCode is zero.
 */
using System;
using System.IO;
using Cyotek.Win32;

namespace Cyotek.IO
{
  /// <summary>
  /// One entry found by <see cref="DirectoryLister"/>.
  /// </summary>
  public sealed class FileData
  {
    #region Constructors

    internal FileData(string directory, NativeStructs.WIN32_FIND_DATA data)
    {
      this.Directory = directory;
      this.Name = data.cFileName;
      this.Attributes = data.dwFileAttributes;
      this.CreationTimeUtc = ToDateTime(data.ftCreationTime);
      this.LastAccessTimeUtc = ToDateTime(data.ftLastAccessTime);
      this.LastWriteTimeUtc = ToDateTime(data.ftLastWriteTime);
      // Joins the two 32-bit halves of the size; a high half of 1 with a low half of 0 gives
      // 4294967296.
      this.Size = ((long)data.nFileSizeHigh << 32) | data.nFileSizeLow;
    }

    #endregion

    #region Properties

    public FileAttributes Attributes { get; }

    public DateTime CreationTimeUtc { get; }

    public string Directory { get; }

    public int ErrorCode { get; set; }

    public bool Exists
    {
      get { return this.ErrorCode == 0; }
    }

    public string FullName
    {
      // Builds the path on demand from the stored folder and name.
      get { return System.IO.Path.Combine(this.Directory, this.Name); }
    }

    public DateTime LastAccessTimeUtc { get; }

    public DateTime LastWriteTimeUtc { get; }

    public string Name { get; }

    public long Size { get; }

    #endregion

    #region Methods

    private static DateTime ToDateTime(System.Runtime.InteropServices.ComTypes.FILETIME time)
    {
      // The casts to uint keep a low half with its top bit set from sign-extending over the high
      // half.
      return DateTime.FromFileTimeUtc(((long)(uint)time.dwHighDateTime << 32) | (uint)time.dwLowDateTime);
    }

    #endregion
  }
}
