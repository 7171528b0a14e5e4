/*
 * Draws a diagram inside a scrolling control and turns mouse input into node events. Setting
 * Diagram resets the selection and sizes the scroll area from the diagram. Painting and hit
 * testing both convert between control and diagram coordinates through AutoScrollPosition, in
 * opposite directions. A click on a node selects it when selection is allowed and raises
 * NodeMouseClick. Moving the pointer updates one shared tool tip when the diagram asks for
 * automatic tips.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.TreeDiagram
{
  /// <summary>Scrollable control that draws a <see cref="TreeDiagram"/> and reports clicks on its nodes.</summary>
  public class TreeDiagramViewer : ScrollableControl
  {
    #region Fields

    private TreeDiagram _diagram;

    private readonly ToolTip _toolTip = new ToolTip();

    #endregion

    #region Constructors

    public TreeDiagramViewer()
    {
      this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
      this.AutoScroll = true;
      this.BackColor = SystemColors.Window;
    }

    #endregion

    #region Events

    public event EventHandler<TreeDiagramNodeMouseEventArgs> NodeMouseClick;

    public event EventHandler<TreeDiagramNodeMouseEventArgs> NodeMouseDoubleClick;

    #endregion

    #region Properties

    public TreeDiagram Diagram
    {
      get => _diagram;
      set
      {
        _diagram = value;
        // The old selection belongs to the previous diagram, so it is dropped.
        this.SelectedNode = null;
        // Scroll bars span the whole diagram; with no diagram the minimum size is empty.
        this.AutoScrollMinSize = value?.Size ?? Size.Empty;
        this.ContextMenuStrip = value?.ContextMenu;
        this.Invalidate();
      }
    }

    public TreeDiagramNode SelectedNode { get; set; }

    public SelectionMode SelectionMode { get; set; } = SelectionMode.Single;

    #endregion

    #region Methods

    protected override void OnMouseClick(MouseEventArgs e)
    {
      TreeDiagramNode node;

      base.OnMouseClick(e);

      node = this.HitTest(e);

      if (node != null)
      {
        // With SelectionMode.None the click event is still raised; only the selection is left
        // alone.
        if (this.SelectionMode != SelectionMode.None)
        {
          this.SelectedNode = node;
          this.Invalidate();
        }

        this.NodeMouseClick?.Invoke(this, new TreeDiagramNodeMouseEventArgs(node, e));
      }
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      TreeDiagramNode node;

      base.OnMouseDoubleClick(e);

      node = this.HitTest(e);

      if (node != null)
      {
        this.NodeMouseDoubleClick?.Invoke(this, new TreeDiagramNodeMouseEventArgs(node, e));
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      TreeDiagramNode node;

      base.OnMouseMove(e);

      node = _diagram?.AutoToolTipMode == AutoToolTipMode.Auto ? this.HitTest(e) : null;

      // Prefers Value over Text; with tips off or no node under the pointer, both are null.
      _toolTip.SetToolTip(this, node?.Value ?? node?.Text);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      if (_diagram?.Root != null)
      {
        // AutoScrollPosition is zero or negative: scrolled 100 pixels down it is Y -100, so a node
        // at Y 150 is drawn at 50.
        e.Graphics.TranslateTransform(this.AutoScrollPosition.X, this.AutoScrollPosition.Y);
        this.PaintNode(e.Graphics, _diagram.Root);
      }
    }

    private TreeDiagramNode HitTest(MouseEventArgs e)
    {
      // The reverse of the paint translation: a click at Y 50 with position -100 tests diagram
      // point 150.
      return _diagram?.HitTest(new Point(e.X - this.AutoScrollPosition.X, e.Y - this.AutoScrollPosition.Y));
    }

    private void PaintNode(Graphics g, TreeDiagramNode node)
    {
      Rectangle bounds;
      ShapeStyle style;

      bounds = node.Bounds;

      // Children and their connecting lines are drawn first, so this node's box is painted over
      // the line ends at its bottom centre.
      foreach (TreeDiagramNode child in node.ChildNodes)
      {
        g.DrawLine(SystemPens.ControlDark, bounds.X + bounds.Width / 2, bounds.Bottom, child.Bounds.X + child.Bounds.Width / 2, child.Bounds.Y);
        this.PaintNode(g, child);
      }

      // An unknown style name yields null, which falls back to SystemColors.Control; the selected
      // node uses the highlight colour whatever its style.
      style = node.StyleName != null ? _diagram.Styles[node.StyleName] : null;

      using (Brush brush = new SolidBrush(ReferenceEquals(node, this.SelectedNode) ? SystemColors.Highlight : style?.BackColor ?? SystemColors.Control))
      {
        g.FillRectangle(brush, bounds);
      }

      g.DrawRectangle(SystemPens.ControlDarkDark, bounds);
      TextRenderer.DrawText(g, node.Text, _diagram.Font, bounds, ReferenceEquals(node, this.SelectedNode) ? SystemColors.HighlightText : this.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
    }

    #endregion
  }
}
