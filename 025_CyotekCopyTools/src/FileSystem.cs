using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using Cyotek.IO;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Base for storage providers. Commit, path-to-path Copy, Move and Open throw
  /// NotSupportedException unless a provider overrides them. GetPathRoot returns null and IsOnline
  /// returns false by default.
  /// </summary>
  public abstract class FileSystem : IFileSystem
  {
    private bool _isDisposed;

    #region IFileSystem Members

    /// <summary>
    /// Hidden from property grids.
    /// </summary>
    [Browsable(false)]
    public bool IsDisposed
    {
      get { return _isDisposed; }
      private set { _isDisposed = value; }
    }

    public abstract char DirectorySeparator { get; }

    public abstract char[] DirectorySeparators { get; }

    public abstract FileSystemFlags Flags { get; }

    /// <summary>
    /// By default, transfers always go through the generic stream-based path.
    /// </summary>
    public virtual bool CanUseDirectOperations(EndPointConfiguration sourceConfig, EndPointConfiguration destinationConfig, IFileSystem destinationFileSystem)
    {
      return false;
    }

    public virtual string CombinePath(string path1, string path2)
    {
      // Only one leading separator is removed. For example, CombinePath("a", "/b") combines "a"
      // with "b", while "//b" still passes on "/b".
      if (!string.IsNullOrEmpty(path2) && path2.StartsWithAny(this.DirectorySeparators))
      {
        path2 = path2.Substring(1);
      }

      return global::Cyotek.IO.Path.Combine(path1, path2, this.DirectorySeparator);
    }

    /// <summary>
    /// Completes a file operation.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <exception cref="System.NotSupportedException">Action is not supported.</exception>
    public virtual void Commit(CancellationToken cancellationToken)
    {
      throw new NotSupportedException();
    }

    public abstract void Copy(Stream source, string destination, FileSystemOptions options, CancellationToken cancellationToken);

    /// <summary>
    /// Copies an existing file to a new file.
    /// </summary>
    /// <param name="source">The path to the source file.</param>
    /// <param name="destination">The path to the destination file.</param>
    /// <param name="options">The options.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <exception cref="System.NotSupportedException">Action is not supported.</exception>
    public virtual void Copy(string source, string destination, FileSystemOptions options, CancellationToken cancellationToken)
    {
      throw new NotSupportedException();
    }

    public abstract void Copy(string source, Stream destination, FileSystemOptions options, CancellationToken cancellationToken);

    /// <summary>
    /// Creates a directory
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="options">The options.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    public abstract void CreateDirectory(string path, FileSystemOptions options, CancellationToken cancellationToken);

    /// <summary>
    /// Deletes a directory and its contents
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="options">The options.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    public abstract void DeleteDirectory(string path, FileSystemOptions options, CancellationToken cancellationToken);

    /// <summary>
    /// Deletes a file.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="options">The options.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    public abstract void DeleteFile(string path, FileSystemOptions options, CancellationToken cancellationToken);

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      // After an explicit Dispose, the finalizer will not run.
      GC.SuppressFinalize(this);
    }

    public abstract FileAttributes GetAttributes(string path, FileSystemOptions options, CancellationToken cancellationToken);

    /// <summary>
    /// Returns the directory information for a specified path
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns></returns>
    public virtual string GetDirectoryName(string path)
    {
      // Examples: "a/b/c" gives "a/b", "a/b/" gives "a", and "/a" gives an empty string. "a" with
      // no separator gives null.
      int i = findLastDirectorySeparator(path);

      return i == -1 ? null : path.Substring(0, i);
    }

    public abstract IEnumerable<DirectoryEntry> GetDirectories(DirectoryEntry directory, DirectoryListOptions options, CancellationToken cancellationToken);

    public abstract IEnumerable<DirectoryEntry> GetDirectories(DirectoryEntry directory, DirectoryListOptions options, Predicate<FileEntryBase> match, CancellationToken cancellationToken);

    public abstract DirectoryEntry GetDirectory(DirectoryEntry directory, string name);

    public abstract DirectoryEntry GetDirectoryTree(string location, DirectoryListOptions options, CancellationToken cancellationToken);

    public abstract DirectoryEntry GetDirectoryTree(string location, DirectoryListOptions options, Predicate<FileEntryBase> match, CancellationToken cancellationToken);

    public abstract FileEntry GetFile(DirectoryEntry directory, string name);

    public virtual string GetFileName(string path)
    {
      int i = this.findLastDirectorySeparator(path);

      // Examples: "a/b/c" gives "c", and "a/b/" gives "b/" with the trailing separator kept. A
      // path with no separator gives null.
      return i == -1 ? null : path.Substring(i + 1);
    }

    public abstract IEnumerable<FileEntry> GetFiles(DirectoryEntry directory, DirectoryListOptions options, CancellationToken cancellationToken);

    public abstract IEnumerable<FileEntry> GetFiles(DirectoryEntry directory, DirectoryListOptions options, Predicate<FileEntryBase> match, CancellationToken cancellationToken);

    public abstract DirectoryEntry[] GetRootDirectories(EndPointConfiguration config);

    public virtual string GetPathRoot(string path)
    {
      return null;
    }

    public virtual bool IsOnline(string location)
    {
      return false;
    }

    /// <summary>
    /// Moves a file or directory and its contents to a new location.
    /// </summary>
    /// <param name="source">The source path.</param>
    /// <param name="destination">The destination path.</param>
    /// <param name="options">The options.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <exception cref="System.NotSupportedException">Action is not supported.</exception>
    public virtual void Move(string source, string destination, FileSystemOptions options, CancellationToken cancellationToken)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Opens a file within the file system.
    /// </summary>
    /// <param name="path">The path to open.</param>
    /// <param name="mode">The file mode.</param>
    /// <param name="access">The access mode.</param>
    /// <param name="share">Options for how to share the file.</param>
    /// <param name="options">The options.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    /// <exception cref="System.NotSupportedException">The file system cannot be used to open files.</exception>
    public virtual Stream Open(string path, FileMode mode, FileAccess access, FileShare share, FileSystemOptions options, CancellationToken cancellationToken)
    {
      throw new NotSupportedException();
    }

    public abstract void SetAttributes(string path, FileAttributes attributes, FileSystemOptions options, CancellationToken cancellationToken);

    #endregion

    #region Methods

    /// <summary>
    /// Finalizes an instance of the <see cref="FileSystem"/> class.
    /// </summary>
    ~FileSystem()
    {
      // Runs with disposing false, so overrides must not touch other managed objects on this path.
      this.Dispose(false);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing">
    /// True to release both managed and unmanaged resources; false to release only unmanaged resources.
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
      // This base only records disposal, and calls after the first do nothing. Overrides release
      // their own resources.
      if (!this.IsDisposed)
      {
        this.IsDisposed = true;
      }
    }

    private int findLastDirectorySeparator(string path)
    {
      char[] directorySeparators;
      int index;
      int result;

      // A null or empty path reports no separator.
      if (!string.IsNullOrEmpty(path))
      {
        directorySeparators = this.DirectorySeparators;
        index = path.Length - 1;

        // skip a trailing separator to allow us to treat the value as a file
        if (path.EndsWithAny(directorySeparators))
        {
          // Only one trailing separator is skipped, so "a/b/" is treated like "a/b".
          index--;
        }

        // One-character paths, and a lone separator, have no parent. The search runs backwards
        // from index.
        result = index > 0 ? path.LastIndexOfAny(directorySeparators, index) : -1;

        // a path that starts with two separators has no parent directory
        if (result == 1 && path.StartsWithAny(directorySeparators))
        {
          result = -1;
        }
      }
      else
      {
        result = -1;
      }

      return result;
    }

    #endregion
  }
}
