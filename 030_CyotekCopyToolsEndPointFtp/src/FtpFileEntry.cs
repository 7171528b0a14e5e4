/*
 * Builds file entries for an FTP end point. Constructors given an FtpFileInfo copy its Timestamp
 * into all three times, its Size, the Normal attribute and Exists, and clear RefreshRequired. When
 * a parent is supplied, InferName keeps only the part of the name after its last directory
 * separator.
 */
using System.IO;
using Cyotek.Net;

namespace Cyotek.CopyTools.EndPoint.Ftp
{
  /// <summary>
  /// Represents an FTP file.
  /// </summary>
  /// <seealso cref="T:Cyotek.CopyTools.EndPoint.FileEntry" />
  internal sealed class FtpFileEntry : FileEntry
  {
    #region Constructors

    public FtpFileEntry(string name)
      : this((DirectoryEntry)null, name)
    {
    }

    internal FtpFileEntry(DirectoryEntry parent, string name)
      : base(parent, InferName(parent, name))
    {
    }

    internal FtpFileEntry(DirectoryEntry parent, FtpFileInfo file)
      : this(parent, file, file.Name)
    {
    }

    internal FtpFileEntry(DirectoryEntry parent, FtpFileInfo file, string name)
      : this(parent, InferName(parent, name))
    {
      if (file != null)
      {
        this.Attributes = FileAttributes.Normal;
        this.CreationTimeUtc = file.Timestamp;
        this.LastWriteTimeUtc = file.Timestamp;
        this.LastAccessTimeUtc = file.Timestamp;
        this.Size = file.Size;
        this.Exists = true;
      }
      else
      {
        this.Exists = false;
      }

      this.RefreshRequired = false;
    }

    internal FtpFileEntry(FtpFileInfo file)
      : this(file, FtpPath.GetFileName(file.FullPath))
    {
    }

    internal FtpFileEntry(FtpFileInfo file, string name)
      : this(null, file, name)
    {
    }

    #endregion Constructors

    #region Private Members

    /// <summary>
    /// Without a parent, or with a null or empty name, the name is returned unchanged. Otherwise,
    /// for "dir" followed by a separator and "a.txt", the separator is at index 3 and "a.txt" is
    /// returned; a second call on that result gives the same name, as happens through the
    /// three-argument constructor.
    /// </summary>
    private static string InferName(DirectoryEntry parent, string name)
    {
      if (parent != null && !string.IsNullOrEmpty(name))
      {
        int index;

        index = name.LastIndexOfAny(Cyotek.IO.Path.DirectorySeparators);

        if (index != -1)
        {
          name = name.Substring(index + 1);
        }
      }

      return name;
    }

    #endregion Private Members
  }
}
