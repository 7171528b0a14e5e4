/*
 * Models a tree diagram as nodes that each own a collection of their children. A node hands itself
 * to its new child collection as owner, and the collection stamps that owner into the Parent of
 * every node it inserts, which is what Depth walks back up to reach the root.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace Cyotek.Windows.Forms.TreeDiagram
{
  /// <summary>A box of a tree diagram; Bounds is set by <see cref="TreeDiagram.Arrange"/>.</summary>
  public class TreeDiagramNode
  {
    #region Constructors

    public TreeDiagramNode()
    {
      this.ChildNodes = new TreeDiagramNodeCollection(this);
    }

    #endregion

    #region Properties

    public Rectangle Bounds { get; set; }

    public TreeDiagramNodeCollection ChildNodes { get; }

    /// <summary>
    /// Recurses through Parent: a root is 0, a child of the root is 1, and that child's child is 2.
    /// </summary>
    public int Depth => this.Parent == null ? 0 : this.Parent.Depth + 1;

    public bool HasChildren => this.ChildNodes.Count != 0;

    public bool Locked { get; set; }

    public string Name { get; set; }

    public Point Offset { get; set; }

    public TreeDiagramNode Parent { get; internal set; }

    public TreeDiagramNodeState State { get; set; }

    public string StyleName { get; set; }

    public object Tag { get; set; }

    public string Text { get; set; }

    public string Value { get; set; }

    #endregion
  }

  public class TreeDiagramNodeCollection : Collection<TreeDiagramNode>
  {
    #region Fields

    private readonly TreeDiagramNode _owner;

    #endregion

    #region Constructors

    public TreeDiagramNodeCollection(TreeDiagramNode owner)
    {
      _owner = owner;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Searches only direct children, by exact case-sensitive name, and returns the first match.
    /// </summary>
    public bool TryGetValue(string name, out TreeDiagramNode node)
    {
      foreach (TreeDiagramNode item in this)
      {
        if (string.Equals(item.Name, name, StringComparison.Ordinal))
        {
          node = item;
          return true;
        }
      }

      node = null;
      return false;
    }

    protected override void InsertItem(int index, TreeDiagramNode item)
    {
      // Parent is set before the base insert, so the node already reports its new parent and depth
      // once it is in the list.
      item.Parent = _owner;
      base.InsertItem(index, item);
    }

    #endregion
  }
}
