/*
 * Groups one remote path with its subdirectory and file collections. All three are fixed at
 * construction, and callers fill the exposed collections.
 */
namespace Cyotek.Net
{
  public sealed class FtpFolder
  {
    #region Fields

    private readonly FtpDirectoryInfoCollection _directories;

    private readonly FtpFileInfoCollection _files;

    private readonly string _path;

    #endregion

    #region Constructors

    /// <summary>
    /// Starts with two new, empty collections.
    /// </summary>
    public FtpFolder(string path)
      : this(path, new FtpDirectoryInfoCollection(), new FtpFileInfoCollection())
    {
    }

    /// <summary>
    /// References are stored as given with no null checks. Collections passed in are shared with
    /// the caller, not copied.
    /// </summary>
    public FtpFolder(string path, FtpDirectoryInfoCollection directories, FtpFileInfoCollection files)
    {
      _path = path;
      _directories = directories;
      _files = files;
    }

    #endregion

    #region Properties

    public FtpDirectoryInfoCollection Directories
    {
      get
      {
        return _directories;
      }
    }

    public FtpFileInfoCollection Files
    {
      get
      {
        return _files;
      }
    }

    public string Path
    {
      get
      {
        return _path;
      }
    }

    #endregion
  }
}
