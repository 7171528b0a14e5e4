/*
 * Builds directory entries for an FTP end point, each flagged with the Directory attribute.
 * Constructors that take an FtpDirectoryInfo copy its single Timestamp into the creation, write
 * and access times, set Exists from whether the info was non-null, and clear RefreshRequired. The
 * name-only constructors set none of these.
 */
using System.IO;
using Cyotek.Net;

namespace Cyotek.CopyTools.EndPoint.Ftp
{
  /// <summary>
  /// Represents an FTP directory.
  /// </summary>
  /// <seealso cref="T:Cyotek.CopyTools.EndPoint.DirectoryEntry" />
  internal sealed class FtpDirectoryEntry : DirectoryEntry
  {
    #region Constructors

    public FtpDirectoryEntry(DirectoryEntry parent, string name)
      : base(parent, name)
    {
      this.Attributes = FileAttributes.Directory;
      this.InitName(name);
    }

    /// <summary>
    /// Derives the name with Path.GetFileName, while the parentless overload uses
    /// FtpPath.GetFileName; both read directory.FullPath first, so directory must be non-null here.
    /// </summary>
    internal FtpDirectoryEntry(DirectoryEntry parent, FtpDirectoryInfo directory)
      : this(parent, directory, Path.GetFileName(directory.FullPath))
    {
    }

    internal FtpDirectoryEntry(DirectoryEntry parent, FtpDirectoryInfo directory, string name)
      : base(parent, name)
    {
      this.Attributes = FileAttributes.Directory;
      this.InitName(name);

      // A null info is accepted only through the constructors that are given a name explicitly,
      // and yields an entry marked as not existing.
      if (directory != null)
      {
        this.CreationTimeUtc = directory.Timestamp;
        this.LastWriteTimeUtc = directory.Timestamp;
        this.LastAccessTimeUtc = directory.Timestamp;
        this.Exists = true;
      }
      else
      {
        this.Exists = false;
      }

      this.RefreshRequired = false;
    }

    internal FtpDirectoryEntry(string name)
      : base((DirectoryEntry)null, name)
    {
      this.Attributes = FileAttributes.Directory;
      this.InitName(name);
    }

    internal FtpDirectoryEntry(FtpDirectoryInfo directory)
      : this(directory, FtpPath.GetFileName(directory.FullPath))
    {
    }

    internal FtpDirectoryEntry(FtpDirectoryInfo directory, string name)
      : this(null, directory, name)
    {
    }

    #endregion Constructors

    #region Private Members

    /// <summary>
    /// Only a name made of a single backslash is written to Name; any other name leaves whatever
    /// the base constructor assigned.
    /// </summary>
    private void InitName(string name)
    {
      // if it's a root folder, we don't need a pretty name
      // otherwise, use the default
      if (name == @"\")
      {
        this.Name = name;
      }
    }

    #endregion Private Members
  }
}
