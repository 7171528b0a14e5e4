using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.TreeDiagram
{
  /// <summary>Direction in which the levels of a diagram are laid out.</summary>
  public enum TreeLayout
  {
    Downwards,

    Rightwards
  }

  /// <summary>When the viewer shows a node's full text as a tool tip.</summary>
  public enum AutoToolTipMode
  {
    Disabled,

    Auto
  }

  /// <summary>How many nodes a viewer can select.</summary>
  public enum SelectionMode
  {
    None,

    Single
  }

  [Flags]
  public enum TreeDiagramNodeState
  {
    None = 0,

    LoadChildren = 1
  }

  /// <summary>Named fill colour of node shapes.</summary>
  public class ShapeStyle
  {
    #region Properties

    public Color BackColor { get; set; } = Color.White;

    public string Name { get; set; }

    #endregion
  }

  public class ShapeStyleCollection : Collection<ShapeStyle>
  {
    #region Properties

    public ShapeStyle this[string name]
    {
      get
      {
        foreach (ShapeStyle style in this)
        {
          if (string.Equals(style.Name, name, StringComparison.OrdinalIgnoreCase))
          {
            return style;
          }
        }

        return null;
      }
    }

    #endregion
  }

  public class TreeDiagramNodeMouseEventArgs : MouseEventArgs
  {
    #region Constructors

    public TreeDiagramNodeMouseEventArgs(TreeDiagramNode node, MouseEventArgs e)
      : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
    {
      this.Node = node;
    }

    #endregion

    #region Properties

    public TreeDiagramNode Node { get; }

    #endregion
  }
}
