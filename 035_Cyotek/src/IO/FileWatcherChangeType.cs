using System;

namespace Cyotek.IO
{
  /// <summary>
  /// Specifies the types of changes to watch for
  /// </summary>
  [Flags]
  public enum FileWatcherChangeType
  {
    /// <summary>
    /// No changes.
    /// </summary>
    None = 0,

    /// <summary>
    /// Notify about the creation of a new file or directory.
    /// </summary>
    Created = 1,

    /// <summary>
    /// Notify about the deletion of a file or directory.
    /// </summary>
    Deleted = 2,

    /// <summary>
    /// Notify about changes to a file or directory, such as attribute changes, date last written to etc.
    /// </summary>
    Changed = 4,

    /// <summary>
    /// Notify about the renaming of a file or directory.
    /// </summary>
    Renamed = 8
  }
}
