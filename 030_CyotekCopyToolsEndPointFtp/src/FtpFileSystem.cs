using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Cyotek.Caching;
using Cyotek.Net;
using Cyotek.Net.Ftp.Profiles;

namespace Cyotek.CopyTools.EndPoint.Ftp
{
  /// <summary>
  /// Represents an FTP file system
  /// </summary>
  public sealed class FtpFileSystem : FileSystem
  {
    #region Constants

    private const char DirectorySeparatorChar = '/';

    private static readonly char[] _directorySeparators =
    {
      DirectorySeparatorChar
    };

    #endregion Constants

    #region Fields

    private readonly FtpEndPointConfiguration _config;

    private FixedKeyCache<string, FtpFileInfo> _fileCache;

    private FixedKeyCache<string, FtpDirectoryInfo> _directoryCache;

    private IFtpClient _ftp;

    private FtpConnectionProfile _connection;

    private string _remoteDirectory;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FtpFileSystem"/> class.
    /// </summary>
    /// <param name="config">The configuration.</param>
    /// <param name="client">The client.</param>
    /// <exception cref="ArgumentNullException"><paramref name="config"/> is <see langword="null"/>.</exception>
    public FtpFileSystem(FtpEndPointConfiguration config, IFtpClient client)
      : this(config)
    {
      if (client == null)
      {
        throw new ArgumentNullException(nameof(client));
      }

      _ftp = client;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FtpFileSystem"/> class.
    /// </summary>
    /// <param name="config">The configuration.</param>
    /// <exception cref="ArgumentNullException"><paramref name="config"/> is <see langword="null"/>.</exception>
    public FtpFileSystem(FtpEndPointConfiguration config)
    {
      if (config == null)
      {
        throw new ArgumentNullException(nameof(config));
      }

      // Cache keys ignore case, so "/Data/a.txt" and "/data/A.TXT" hit the same entry.
      _fileCache = new FixedKeyCache<string, FtpFileInfo>(StringComparer.OrdinalIgnoreCase);
      _directoryCache = new FixedKeyCache<string, FtpDirectoryInfo>(StringComparer.OrdinalIgnoreCase);
      _config = config;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the directory separator character for this file system.
    /// </summary>
    /// <returns>
    /// The character used by this file system to separate directory levels in a path string.
    /// </returns>
    public override char DirectorySeparator => DirectorySeparatorChar;

    /// <summary>
    /// Gets the directory separator characters for this file system.
    /// </summary>
    /// <returns>
    /// The characters used by this file system to separate directory levels in a path string.
    /// </returns>
    public override char[] DirectorySeparators => _directorySeparators;

    public override FileSystemFlags Flags => FileSystemFlags.SupportsDirectories | FileSystemFlags.SupportsAttributes;

    internal IFtpClient Client => this.GetClient();

    #endregion Properties

    #region Methods

    /// <summary>
    /// Copies a file into the file system from a stream.
    /// </summary>
    /// <param name="source">The file to copy in.</param>
    /// <param name="destination">The path to copy the file to.</param>
    /// <param name="options">Options to control the copy operation.</param>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel a running operation.</param>
    /// <exception cref="ObjectDisposedException">This instance is disposed.</exception>
    /// <exception cref="InvalidOperationException">The client is already connected to a server.</exception>
    /// <exception cref="ProtocolViolationException">
    ///   <para>A valid response code was received but the response was not one of those expected by the client. This occurs usually due a bug in the client code or non-standard server implementations.</para>
    ///   <para>- or -</para>
    ///   <para>The client is unable to communicate with the server. This would be some manner of permissions or network issue.</para>
    /// </exception>
    public override void Copy(Stream source, string destination, FileSystemOptions options, CancellationToken cancellationToken)
    {
      IFtpClient ftp;

      ftp = this.GetClient();
      ftp.UploadFile(source, destination, cancellationToken);
    }

    /// <summary>
    /// Copies a file from the file system to a stream.
    /// </summary>
    /// <param name="source">The file to copy out.</param>
    /// <param name="destination">The stream to copy the file to.</param>
    /// <param name="options">Options to control the copy operation.</param>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel a running operation.</param>
    /// <exception cref="ObjectDisposedException">This instance is disposed.</exception>
    /// <exception cref="InvalidOperationException">The client is already connected to a server.</exception>
    /// <exception cref="ProtocolViolationException">
    ///   <para>A valid response code was received but the response was not one of those expected by the client. This occurs usually due a bug in the client code or non-standard server implementations.</para>
    ///   <para>- or -</para>
    ///   <para>The client is unable to communicate with the server. This would be some manner of permissions or network issue.</para>
    /// </exception>
    public override void Copy(string source, Stream destination, FileSystemOptions options, CancellationToken cancellationToken)
    {
      IFtpClient ftp;

      ftp = this.GetClient();
      ftp.DownloadFile(source, destination, cancellationToken);
    }

    /// <inheritdoc />
    public override void CreateDirectory(string path, FileSystemOptions options, CancellationToken cancellationToken)
    {
      this.GetClient();
      // GetClient is called for its side effect of connecting and changing to the remote
      // directory; the command then goes to _ftp, which GetClient has set.
      _ftp.SendCommand(FtpCommand.MKD, path);
    }

    /// <inheritdoc />
    public override void DeleteDirectory(string path, FileSystemOptions options, CancellationToken cancellationToken)
    {
      this.GetClient();
      _ftp.SendCommand(FtpCommand.RMD, path);
    }

    /// <inheritdoc />
    public override void DeleteFile(string path, FileSystemOptions options, CancellationToken cancellationToken)
    {
      this.GetClient();
      _ftp.SendCommand(FtpCommand.DELE, path);
    }

    /// <inheritdoc />
    public override FileAttributes GetAttributes(string path, FileSystemOptions options, CancellationToken cancellationToken)
    {
      throw new NotSupportedException();
    }

    /// <inheritdoc />
    public override IEnumerable<DirectoryEntry> GetDirectories(DirectoryEntry directory, DirectoryListOptions options, CancellationToken cancellationToken)
    {
      return this.GetDirectories(directory, options, null, cancellationToken);
    }

    /// <inheritdoc />
    public override IEnumerable<DirectoryEntry> GetDirectories(DirectoryEntry directory, DirectoryListOptions options, Predicate<FileEntryBase> match, CancellationToken cancellationToken)
    {
      FtpFolder contents;
      string path;

      this.GetClient();

      // Paths from callers are relative to the configured remote directory, which only has a value
      // after GetClient has connected.
      path = this.ResolveFtpFilePath(directory.FullPath);
      contents = this.GetDirectoryListing(path);

      return this.GetSubDirectories(contents, directory, options, match, cancellationToken);
    }

    /// <inheritdoc />
    public override DirectoryEntry GetDirectory(DirectoryEntry directory, string name)
    {
      DirectoryEntry entry;
      string fullPath;

      fullPath = this.CombinePathWithRoot(directory, name);
      entry = this.GetCachedDirectoryEntry(fullPath);

      if (entry != null)
      {
        if (directory != null)
        {
          entry.Directory = directory;
        }
      }
      else
      {
        entry = new FtpDirectoryEntry(directory, name);
      }

      return entry;
    }

    /// <inheritdoc />
    public override DirectoryEntry GetDirectoryTree(string location, DirectoryListOptions options, CancellationToken cancellationToken)
    {
      return this.GetDirectoryTree(location, options, null, cancellationToken);
    }

    /// <inheritdoc />
    public override DirectoryEntry GetDirectoryTree(string location, DirectoryListOptions options, Predicate<FileEntryBase> match, CancellationToken cancellationToken)
    {
      DirectoryEntry root;
      string path;
      FtpFolder contents;

      this.GetClient();

      path = this.ResolveFtpFilePath(location);
      contents = this.GetDirectoryListing(path);

      // Exists comes from a second lookup through GetDirectory, which may list the parent folder
      // again when the path is not cached.
      root = new FtpDirectoryEntry(path)
      {
        Exists = this.GetDirectory(null, path)
                     .Exists
      };

      // Without BuildTree only the immediate files and subfolders are returned, using the listing
      // already fetched.
      if ((options & DirectoryListOptions.BuildTree) != 0)
      {
        Stack<DirectoryEntry> stack;

        stack = new Stack<DirectoryEntry>();
        stack.Push(root);

        do
        {
          DirectoryEntry current;

          current = stack.Pop();

          if (current.Exists)
          {
            // An empty path stands for the root, so the root is listed instead of asking the
            // server for an empty path.
            contents = this.GetDirectoryListing(string.IsNullOrEmpty(current.FullPath) ? Constants.RootDirectory : current.FullPath);
            current.Files.AddRange(this.GetFiles(contents, current, options, match, cancellationToken));
            current.Directories.AddRange(this.GetSubDirectories(contents, current, options, match, cancellationToken));

            foreach (DirectoryEntry subDirectory in current.Directories)
            {
              stack.Push(subDirectory);
            }
          }

          // The loop ends when the stack empties or when cancellation is requested, whichever
          // comes first, so a cancelled tree can be partial.
          if (stack.Count == 0)
          {
            break;
          }
        } while (!cancellationToken.IsCancellationRequested);
      }
      else
      {
        root.Files.AddRange(this.GetFiles(contents, root, options, match, cancellationToken));
        root.Directories.AddRange(this.GetSubDirectories(contents, root, options, match, cancellationToken));
      }

      return root;
    }

    /// <inheritdoc />
    public override FileEntry GetFile(DirectoryEntry directory, string name)
    {
      FileEntry entry;
      string fullPath;

      fullPath = this.CombinePathWithRoot(directory, name);
      entry = this.GetCachedFileEntry(fullPath);

      if (entry != null)
      {
        if (directory != null)
        {
          entry.Directory = directory;
        }
      }
      else
      {
        entry = new FtpFileEntry(directory, name);
      }

      return entry;
    }

    /// <inheritdoc />
    public override IEnumerable<FileEntry> GetFiles(DirectoryEntry directory, DirectoryListOptions options, CancellationToken cancellationToken)
    {
      return this.GetFiles(directory, options, null, cancellationToken);
    }

    /// <inheritdoc />
    public override IEnumerable<FileEntry> GetFiles(DirectoryEntry directory, DirectoryListOptions options, Predicate<FileEntryBase> match, CancellationToken cancellationToken)
    {
      FtpFolder contents;
      string path;

      this.GetClient();
      path = this.ResolveFtpFilePath(directory.FullPath);
      contents = this.GetDirectoryListing(path);

      return this.GetFiles(contents, directory, options, match, cancellationToken);
    }

    /// <inheritdoc />
    public override DirectoryEntry[] GetRootDirectories(EndPointConfiguration config)
    {
      return new DirectoryEntry[]
      {
        new FtpDirectoryEntry(Constants.RootDirectory)
      };
    }

    /// <inheritdoc />
    public override bool IsOnline(string location)
    {
      bool success;
      IFtpClient client;

      if (_ftp != null)
      {
        // An existing client is reused with its credentials; a new one is built with no
        // credentials and anonymous turned off, so only reaching the server is tested.
        client = this._ftp;
      }
      else
      {
        client = this.GetConnectionProfile().CreateClient();
        client.Anonymous = false;
        client.Credentials = null;
      }

      try
      {
        // Connection errors are swallowed; the result rests only on IsConnected afterwards.
        client.Connect();
      }
      catch
      {
        // ignore any error
      }

      if (client.IsConnected)
      {
        success = true;

        // The client is disconnected even when it is the shared one, so the next operation has to
        // reconnect through GetClient.
        client.Disconnect();
      }
      else
      {
        success = false;
      }

      return success;
    }

    /// <inheritdoc />
    public override void SetAttributes(string path, FileAttributes attributes, FileSystemOptions options, CancellationToken cancellationToken)
    {
      throw new NotSupportedException();
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_ftp != null)
        {
          // Handlers are detached before disposal so the client holds no reference back to this
          // instance.
          _ftp.Downloading -= this.OnDownloading;
          _ftp.Downloaded -= this.OnDownloaded;
          _ftp.Uploading -= this.OnUploading;
          _ftp.Uploaded -= this.OnUploaded;
          _ftp.Info -= this.OnInfo;
          _ftp.Command -= this.OnCommand;
          _ftp.ResponseReceived -= this.OnResponseReceived;
          _ftp.Disconnect();
          ((IDisposable)_ftp).Dispose();
          _ftp = null;
        }

        _fileCache = null;
        _directoryCache = null;
      }

      base.Dispose(disposing);
    }

    private void GetPathAndName(string path, out string directory, out string name)
    {
      int slash;

      // Trailing separators are ignored when finding the last slash, so "/a/b/" splits at the
      // slash before "b".
      slash = path.TrimEndingDirectorySeparatorCharacters()
                  .LastIndexOf(DirectorySeparatorChar);

      if (slash != -1)
      {
        // A slash at index 0 means a top-level item: "/a" gives directory "/" and name "a".
        if (slash == 0)
        {
          directory = Constants.RootDirectory;
          name = path.Substring(slash + 1);

          return;
        }
      }
      else
      {
        // A path without a slash is treated as an item in the root.
        directory = Constants.RootDirectory;
        name = path;

        return;
      }

      // Substrings come from the untrimmed path, so with a trailing slash the name keeps it:
      // "/a/b/" gives "/a" and "b/".
      directory = path.Substring(0, slash);
      name = path.Substring(slash + 1);
    }

    private void OnDownloaded(object sender, FtpTransferCompleteEventArgs e)
    {
    }

    private void OnDownloading(object sender, FtpTransferEventArgs e)
    {
    }

    private void OnInfo(object sender, FtpInfoEventArgs e)
    {
    }

    private void OnUploaded(object sender, FtpTransferCompleteEventArgs e)
    {
    }

    private void OnUploading(object sender, FtpTransferEventArgs e)
    {
    }

    private void OnCommand(object sender, FtpCommandEventArgs e)
    {
    }

    private void OnResponseReceived(object sender, FtpReponseEventArgs e)
    {
    }

    private DirectoryEntry GetCachedDirectoryEntry(string path)
    {
      DirectoryEntry entry;

      if (_directoryCache.TryGetValue(path, out FtpDirectoryInfo directory))
      {
        entry = new FtpDirectoryEntry(directory);
      }
      else if (path == Constants.RootDirectory)
      {
        entry = new FtpDirectoryEntry(path)
        {
          Exists = true
        };
      }
      else
      {
        string directoryName,
               fileName;

        this.GetPathAndName(path, out directoryName, out fileName);
        this.GetClient();

        FtpFolder container;

        container = this.GetDirectoryListing(directoryName);

        // On a cache miss the parent folder is listed and the name looked up there; an unknown
        // name gives null.
        if (container.Directories.TryGetValue(fileName, out directory))
        {
          entry = new FtpDirectoryEntry(directory);
        }
        else
        {
          entry = null;
        }
      }

      return entry;
    }

    private FileEntry GetCachedFileEntry(string path)
    {
      FileEntry entry;

      if (_fileCache.TryGetValue(path, out FtpFileInfo file))
      {
        entry = new FtpFileEntry(file);
      }
      else
      {
        string directoryName,
               fileName;

        this.GetPathAndName(path, out directoryName, out fileName);
        this.GetClient();
        this.GetDirectoryListing(directoryName);

        // This lookup uses only the name, not the full path, as the cache key.
        if (_fileCache.TryGetValue(fileName, out file))
        {
          entry = new FtpFileEntry(file);
        }
        else
        {
          entry = null;
        }
      }

      return entry;
    }

    private FtpConnectionProfile GetConnectionProfile()
    {
      return ((FtpEndPointDefinition)_config.Definition).GetConnectionProfile(_config);
    }

    private IEnumerable<DirectoryEntry> GetSubDirectories(FtpFolder container, DirectoryEntry parent, DirectoryListOptions options, Predicate<FileEntryBase> match, CancellationToken cancellationToken)
    {
      FtpDirectoryInfoCollection directories;

      directories = container.Directories;

      for (int i = 0; i < directories.Count; i++)
      {
        DirectoryEntry entry;
        FtpDirectoryInfo directory;

        directory = directories[i];
        entry = new FtpDirectoryEntry(parent, directory);

        // Cancellation is checked after each item, so the enumeration stops at the next item once
        // cancellation is requested.
        if (match == null || match(entry))
        {
          yield return entry;
        }

        if (cancellationToken.IsCancellationRequested)
        {
          break;
        }
      }
    }

    private IEnumerable<FileEntry> GetFiles(FtpFolder container, DirectoryEntry parent, DirectoryListOptions options, Predicate<FileEntryBase> match, CancellationToken cancellationToken)
    {
      FtpFileInfoCollection files;

      files = container.Files;

      for (int i = 0; i < files.Count; i++)
      {
        FileEntry entry;
        FtpFileInfo file;

        file = files[i];
        entry = new FtpFileEntry(parent, file);

        if (match == null || match(entry))
        {
          yield return entry;
        }

        if (cancellationToken.IsCancellationRequested)
        {
          break;
        }
      }
    }

    private string CombinePathWithRoot(DirectoryEntry directory, string name)
    {
      return this.CombinePath(directory != null ? directory.FullPath : Constants.RootDirectory, name);
    }

    private void EnsureDirectory(string path)
    {
      FtpResponse response;

      // The final false argument lets a failure response come back to be inspected here, so a
      // missing folder can be told apart from other errors.
      response = _ftp.SendCommand(FtpCommand.CWD, path, false);

      // Only the one folder is created; a missing parent makes MakeDirectory fail.
      if (response.ResponseCode == FtpResponseCode.FileActionNotTaken || response.ResponseCode == FtpResponseCode.FileUnavailable)
      {
        // doesn't exist? try and create it
        _ftp.SendCommand(FtpCommand.MKD, path);
        _ftp.SendCommand(FtpCommand.CWD, path);
      }
      else if (response.ResponseType != FtpResponseType.Success)
      {
        throw new FtpInvalidResponseException(response);
      }
    }

    private IFtpClient GetClient()
    {
      if (_connection == null)
      {
        // lazy loading of bookmarks
        _connection = this.GetConnectionProfile();

        if (_connection == null)
        {
          throw new InvalidOperationException("No connection profile is available.");
        }
      }

      if (_ftp == null)
      {
        _ftp = _connection.CreateClient();
      }

      // Connecting resets state, so binary mode and the working directory are set again after
      // every reconnect.
      if (!_ftp.IsConnected)
      {
        _ftp.Connect();
        // Binary mode keeps file bytes unchanged during transfer.
        _ftp.TransferType = FtpTransferType.Binary;

        _remoteDirectory = _connection.RemoteDirectory;

        if (string.IsNullOrEmpty(_remoteDirectory))
        {
          _remoteDirectory = Constants.RootDirectory;
        }

        // The remote directory is created if it does not exist before any other command runs.
        this.EnsureDirectory(_remoteDirectory);
      }

      return _ftp;
    }

    private FtpFolder GetDirectoryListing(string path)
    {
      try
      {
        // Relies on _ftp having been set up by GetClient; callers call GetClient first.
        return _ftp.List(path);
      }
      catch (FtpInvalidResponseException ex) when (ex.ResponseCode == FtpResponseCode.FileActionNotTaken || ex.ResponseCode == FtpResponseCode.FileUnavailable)
      {
        // A folder the server reports as not found is listed as empty rather than throwing.
        return new FtpFolder(path, new FtpDirectoryInfoCollection(), new FtpFileInfoCollection());
      }
    }

    private string ResolveFtpFilePath(string name)
    {
      // A null name becomes the remote directory itself.
      return this.CombinePath(_remoteDirectory, name ?? string.Empty);
    }

    #endregion Methods
  }
}
