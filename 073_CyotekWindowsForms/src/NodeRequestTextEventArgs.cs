/*
 * Cancelable event data pairing a tree node with a label. Handlers can replace Label through its
 * public setter, while Node can be changed only by derived classes.
 */
namespace Cyotek.Windows.Forms
{
  #region Using Directives

  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Windows.Forms;

  #endregion

  public class NodeRequestTextEventArgs : CancelEventArgs
  {
    #region Fields

    private string _label;

    private TreeNode _node;

    #endregion Fields

    #region Constructors

    public NodeRequestTextEventArgs(TreeNode node, string label)
      : this()
    {
      this.Node = node;
      this.Label = label;
    }

    /// <summary>
    /// Leaves Node and Label null for derived classes that fill them in.
    /// </summary>
    protected NodeRequestTextEventArgs()
    {
    }

    #endregion Constructors

    #region Properties

    public string Label
    {
      get { return _label; }
      set { _label = value; }
    }

    public TreeNode Node
    {
      get { return _node; }
      protected set { _node = value; }
    }

    #endregion Properties
  }
}
