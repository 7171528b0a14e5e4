/*
 * Tree node that stores its file system node type and rebuilds a full path by joining its own Name
 * with the Name of each ancestor up to the root.
 */
using System.Text;
using System.Windows.Forms;
using Cyotek.IO;

namespace Cyotek.Windows.Forms
{
  public class FileSystemTreeViewNode : TreeNode
  {
    #region Fields

    private FileSystemTreeViewNodeType _type;

    #endregion

    #region Public Properties

    public string Path
    {
      get
      {
        TreeNode node;
        StringBuilder builder;

        node = this.Parent;
        builder = Cyotek.StringBuilderCache.Acquire(16);

        // The path is built right to left: each step of the loop inserts the next ancestor's name
        // at the front.
        builder.Append(this.Name);

        while (node != null)
        {
          // A backslash goes in front only when the ancestor's name does not already end with one
          // of the directory separators. So ancestors "root" and "sub" and this node "file" give
          // "root\sub\file".
          if (!node.Name.EndsWithAny(Cyotek.IO.Path.DirectorySeparators))
            builder.Insert(0, '\\');

          builder.Insert(0, node.Name);
          node = node.Parent;
        }

        // This returns the builder to the cache, so it must not be used after this call.
        return StringBuilderCache.ToStringAndRelease(builder);
      }
    }

    /// <summary>Gets or sets the type of the file system node.</summary>
    /// <value>The type of the file system node.</value>
    public FileSystemTreeViewNodeType Type
    {
      get { return _type; }
      set { _type = value; }
    }

    #endregion
  }
}
