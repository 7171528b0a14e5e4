/*
 * Carries the file system entry, the tree node, or both, for events about a file-system tree view.
 * Each public constructor that takes only one value leaves the other null. The protected
 * parameterless constructor and protected setters let derived classes supply values later.
 */
using System;
using System.IO;

namespace Cyotek.Windows.Forms
{
  public class FileSystemTreeViewEventArgs : EventArgs
  {
    #region Fields

    private FileSystemInfo _fileSystemInfo;

    private FileSystemTreeViewNode _node;

    #endregion

    #region Constructors

    public FileSystemTreeViewEventArgs(FileSystemInfo fileSystemInfo)
      : this(fileSystemInfo, null)
    {
    }

    public FileSystemTreeViewEventArgs(FileSystemTreeViewNode node)
      : this(null, node)
    {
    }

    public FileSystemTreeViewEventArgs(FileSystemInfo fileSystemInfo, FileSystemTreeViewNode node)
    {
      this.FileSystemInfo = fileSystemInfo;
      this.Node = node;
    }

    /// <summary>
    /// Leaves both properties null so that a derived class can set them through the protected
    /// setters.
    /// </summary>
    protected FileSystemTreeViewEventArgs()
    {
    }

    #endregion

    #region Public Properties

    public FileSystemInfo FileSystemInfo
    {
      get { return _fileSystemInfo; }
      protected set { _fileSystemInfo = value; }
    }

    public FileSystemTreeViewNode Node
    {
      get { return _node; }
      protected set { _node = value; }
    }

    #endregion
  }
}
