using System;

namespace Cyotek.IO
{
  /// <summary>
  /// Provides data for the <see cref="FileWatcher.FileEvent"/> event.
  /// </summary>
  public class FileWatcherEventArgs : EventArgs
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FileWatcherEventArgs"/> class.
    /// </summary>
    public FileWatcherEventArgs(string fullPath, FileWatcherChangeType changeType)
      : this(null, fullPath, changeType)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileWatcherEventArgs"/> class.
    /// </summary>
    public FileWatcherEventArgs(string oldFullPath, string fullPath, FileWatcherChangeType changeType)
    {
      // OldFullPath is null when the two-argument constructor is used. FileWatcher fills it only
      // from a rename's old path, taken from the first event queued for that path.
      this.OldFullPath = oldFullPath;
      this.FullPath = fullPath;
      this.ChangeType = changeType;
    }

    /// <summary>
    /// Lets derived classes create the object and set the protected properties themselves.
    /// </summary>
    protected FileWatcherEventArgs()
    {
    }

    #endregion Constructors

    #region Public Properties

    /// <summary>
    /// Gets the type of change that occurred to a directory and its file system entries—for example, if a file or directory is created, changed, deleted, or renamed.
    /// </summary>
    public FileWatcherChangeType ChangeType { get; protected set; }

    /// <summary>
    /// Gets the fully qualified path of the affected file or directory.
    /// </summary>
    public string FullPath { get; protected set; }

    /// <summary>
    /// Gets the old, fully qualified path. This is used for the <see cref="FileWatcherChangeType.Renamed"/> change type.
    /// </summary>
    public string OldFullPath { get; protected set; }

    #endregion Public Properties
  }
}
