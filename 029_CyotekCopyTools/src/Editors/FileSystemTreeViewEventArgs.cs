/*
 * Carries a file entry, a tree node or both as event data. Each single-argument constructor passes
 * null for the other value. The protected setters and the protected parameterless constructor let
 * derived types fill the values in later.
 */
using System;

namespace Cyotek.CopyTools.Editors
{
  public class FileSystemTreeViewEventArgs : EventArgs
  {
    #region Fields

    private FileEntryBase _fileEntry;

    private FileSystemTreeViewNode _node;

    #endregion

    #region Constructors

    public FileSystemTreeViewEventArgs(FileEntryBase fileEntry)
      : this(fileEntry, null)
    {
    }

    public FileSystemTreeViewEventArgs(FileSystemTreeViewNode node)
      : this(null, node)
    {
    }

    public FileSystemTreeViewEventArgs(FileEntryBase fileEntry, FileSystemTreeViewNode node)
    {
      this.FileEntry = fileEntry;
      this.Node = node;
    }

    /// <summary>
    /// Leaves both values null until a derived type assigns them.
    /// </summary>
    protected FileSystemTreeViewEventArgs()
    {
    }

    #endregion

    #region Properties

    public FileEntryBase FileEntry
    {
      get { return _fileEntry; }
      protected set { _fileEntry = value; }
    }

    public FileSystemTreeViewNode Node
    {
      get { return _node; }
      protected set { _node = value; }
    }

    #endregion
  }
}
