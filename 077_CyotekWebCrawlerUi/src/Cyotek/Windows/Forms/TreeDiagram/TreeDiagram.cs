/*
 * Lays out a tree of nodes and finds the node under a point. Arrange walks the tree depth first:
 * leaves are placed one after another along the cross axis using a shared cursor, each parent is
 * centred over its children, and depth sets the position along the main axis. TreeLayout.Downwards
 * puts depth on Y; any other layout swaps the axes. Size grows to enclose every placed node plus
 * the offset margin. HitTest reads the bounds stored by Arrange, so Arrange has to run first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.TreeDiagram
{
  /// <summary>
  /// A tree of nodes laid out level by level: each leaf takes the next slot, each parent is centred over its children.
  /// </summary>
  public class TreeDiagram
  {
    #region Properties

    public AutoToolTipMode AutoToolTipMode { get; set; }

    public ContextMenuStrip ContextMenu { get; set; }

    public Point DefaultOffset { get; set; } = new Point(9, 9);

    public Padding DefaultPadding { get; set; } = new Padding(3);

    public Font Font { get; set; } = Control.DefaultFont;

    public Size MaximumNodeSize { get; set; }

    public TreeDiagramNode Root { get; set; }

    public Size Size { get; private set; }

    public ShapeStyleCollection Styles { get; } = new ShapeStyleCollection();

    public TreeLayout TreeLayout { get; set; }

    #endregion

    #region Methods

    public void Arrange()
    {
      int next;

      // The cursor starts one offset in; Size is reset so a new arrangement can shrink it.
      next = this.DefaultOffset.X;
      this.Size = Size.Empty;

      if (this.Root != null)
      {
        this.Arrange(this.Root, ref next);
      }
    }

    public TreeDiagramNode HitTest(Point point)
    {
      return this.Root != null ? this.HitTest(this.Root, point) : null;
    }

    private void Arrange(TreeDiagramNode node, ref int next)
    {
      Size size;
      int across;
      int down;

      size = this.Measure(node);
      // Each level lies one depth extent plus two Y offsets below the previous; e.g. depth 2,
      // offset 9, extent 20 gives 9 + 2 × 38 = 85.
      down = this.DefaultOffset.Y + node.Depth * (this.MeasureDepth() + this.DefaultOffset.Y * 2);

      if (node.HasChildren)
      {
        int first;
        int last;

        first = int.MaxValue;
        last = 0;

        foreach (TreeDiagramNode child in node.ChildNodes)
        {
          this.Arrange(child, ref next);
          // Keeps the smallest and largest child centres along the cross axis.
          first = Math.Min(first, this.Across(child.Bounds) + this.AcrossSize(child.Bounds.Size) / 2);
          last = Math.Max(last, this.Across(child.Bounds) + this.AcrossSize(child.Bounds.Size) / 2);
        }

        // Centred on the midpoint of the outer child centres but never before the offset; e.g.
        // centres 30 and 90 with a width of 40 give 60 − 20 = 40.
        across = Math.Max(this.DefaultOffset.X, (first + last) / 2 - this.AcrossSize(size) / 2);
        // A parent wider than its children moves the cursor past itself so the next subtree does
        // not overlap it.
        next = Math.Max(next, across + this.AcrossSize(size) + this.DefaultOffset.X);
      }
      else
      {
        // A leaf takes the cursor position and advances it by its size plus one offset.
        across = next;
        next += this.AcrossSize(size) + this.DefaultOffset.X;
      }

      // In the other layout the depth becomes X and the cross position Y.
      node.Bounds = this.TreeLayout == TreeLayout.Downwards ? new Rectangle(new Point(across, down), size) : new Rectangle(new Point(down, across), size);
      this.Size = new Size(Math.Max(this.Size.Width, node.Bounds.Right + this.DefaultOffset.X), Math.Max(this.Size.Height, node.Bounds.Bottom + this.DefaultOffset.Y));
    }

    private int Across(Rectangle bounds) => this.TreeLayout == TreeLayout.Downwards ? bounds.X : bounds.Y;

    private int AcrossSize(Size size) => this.TreeLayout == TreeLayout.Downwards ? size.Width : size.Height;

    private TreeDiagramNode HitTest(TreeDiagramNode node, Point point)
    {
      // A parent is tested before its children, and the first match in child order wins.
      if (node.Bounds.Contains(point))
      {
        return node;
      }

      foreach (TreeDiagramNode child in node.ChildNodes)
      {
        TreeDiagramNode match;

        match = this.HitTest(child, point);

        if (match != null)
        {
          return match;
        }
      }

      return null;
    }

    private Size Measure(TreeDiagramNode node)
    {
      Size size;

      size = TextRenderer.MeasureText(node.Text ?? string.Empty, this.Font);
      size = new Size(size.Width + this.DefaultPadding.Horizontal, size.Height + this.DefaultPadding.Vertical);

      // A maximum of zero or less means no limit on that side.
      if (this.MaximumNodeSize.Width > 0 && size.Width > this.MaximumNodeSize.Width)
      {
        size.Width = this.MaximumNodeSize.Width;
      }

      if (this.MaximumNodeSize.Height > 0 && size.Height > this.MaximumNodeSize.Height)
      {
        size.Height = this.MaximumNodeSize.Height;
      }

      return size;
    }

    /// <summary>
    /// Downwards, a level is one text line plus vertical padding; otherwise it is the maximum node
    /// width, at least 100.
    /// </summary>
    private int MeasureDepth() => this.TreeLayout == TreeLayout.Downwards ? this.Font.Height + this.DefaultPadding.Vertical : Math.Max(this.MaximumNodeSize.Width, 100);

    #endregion
  }
}
