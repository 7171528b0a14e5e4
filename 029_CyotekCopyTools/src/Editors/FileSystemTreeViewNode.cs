namespace Cyotek.CopyTools.Editors
{
  using System.Text;
  using System.Windows.Forms;
  using Cyotek.IO;

  /// <summary>
  /// Defines a TreeNode which is used by the <see cref="FileSystemTreeView"/> control.
  /// </summary>
  public class FileSystemTreeViewNode : TreeNode
  {
    #region Fields

    private bool _isExcluded;

    private FileSystemTreeViewNodeType _type;

    #endregion Fields

    #region Properties

    /// <summary>
    /// A node counts as excluded if its own flag is set or any ancestor is excluded. The setter
    /// changes only this node's own flag.
    /// </summary>
    public bool IsExcluded
    {
      get
      {
        bool result;

        result = _isExcluded;

        // The walk up the tree stops at the first parent that is not a FileSystemTreeViewNode.
        if (!result && this.Parent is FileSystemTreeViewNode parent)
        {
          result = parent.IsExcluded;
        }

        return result;
      }
      set { _isExcluded = value; }
    }

    /// <summary>
    /// Gets the full path opening point of this node.
    /// </summary>
    public string Path
    {
      get
      {
        TreeNode node;
        FileSystemTreeView view;
        StringBuilder result;
        char separator;
        char[] separators;

        // Outside a FileSystemTreeView, the local platform separators are used instead of the
        // view's file system.
        view = this.TreeView as FileSystemTreeView;
        separator = view == null ? System.IO.Path.DirectorySeparatorChar : view.FileSystem.DirectorySeparator;
        separators = view == null ? Cyotek.IO.Path.DirectorySeparators : view.FileSystem.DirectorySeparators;
        result = StringBuilderCache.Acquire(16);
        result.Append(this.Name);
        node = this.Parent;

        while (node != null)
        {
          // No separator is inserted after a parent whose name already ends with one, such as a
          // drive root. For example, "C:\" > "Data" > "Docs" gives "C:\Data\Docs\".
          if (!node.Name.EndsWithAny(separators))
          {
            result.Insert(0, separator);
          }

          result.Insert(0, node.Name);
          node = node.Parent;
        }

        // Every non-empty path ends with a separator. An empty name with no parents yields an
        // empty string.
        if (result.Length > 0)
        {
          result.Append(separator);
        }

        return result.ToStringAndRelease();
      }
    }

    /// <summary>
    /// Gets a value indicating the type of node this instance represents.
    /// </summary>
    public FileSystemTreeViewNodeType Type
    {
      get { return _type; }
      set { _type = value; }
    }

    #endregion Properties
  }
}
