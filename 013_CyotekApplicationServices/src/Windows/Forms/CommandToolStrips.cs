/*
 * Places command bars as ToolStrips in four ToolStripPanels, one per dock side. The panels come
 * either from a ToolStripContainer or are passed in one by one. CreateBar makes a
 * CommandToolStrip. When a bar is inserted, the panel is chosen from its DockAlignment and a free
 * position is worked out, and the strip is joined there. When a bar is removed, the strip is taken
 * out of its parent control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class CommandToolStrips : CommandBars
  {
    #region  Fields

    private ToolStripPanel _bottomToolStripPanel;

    private ToolStripPanel _leftToolStripPanel;

    private ToolStripPanel _rightToolStripPanel;

    private ToolStripPanel _topToolStripPanel;

    #endregion

    #region  Constructors

    /// <summary>
    /// Uses the container's own top, left, right and bottom panels.
    /// </summary>
    public CommandToolStrips(IApplication application, ToolStripContainer host)
      : base(application)
    {
      this.TopToolStripPanel = host.TopToolStripPanel;
      this.LeftToolStripPanel = host.LeftToolStripPanel;
      this.RightToolStripPanel = host.RightToolStripPanel;
      this.BottomToolStripPanel = host.BottomToolStripPanel;
    }

    public CommandToolStrips(IApplication application, ToolStripPanel topPanel, ToolStripPanel bottomPanel, ToolStripPanel leftPanel, ToolStripPanel rightPanel)
      : base(application)
    {
      this.TopToolStripPanel = topPanel;
      this.BottomToolStripPanel = bottomPanel;
      this.LeftToolStripPanel = leftPanel;
      this.RightToolStripPanel = rightPanel;
    }

    #endregion

    #region  Properties

    protected ToolStripPanel BottomToolStripPanel
    {
      get { return _bottomToolStripPanel; }
      set { _bottomToolStripPanel = value; }
    }

    protected ToolStripPanel LeftToolStripPanel
    {
      get { return _leftToolStripPanel; }
      set { _leftToolStripPanel = value; }
    }

    protected ToolStripPanel RightToolStripPanel
    {
      get { return _rightToolStripPanel; }
      set { _rightToolStripPanel = value; }
    }

    protected ToolStripPanel TopToolStripPanel
    {
      get { return _topToolStripPanel; }
      set { _topToolStripPanel = value; }
    }

    #endregion

    #region  Methods

    protected override ICommandBar CreateBar(DockAlignment alignment, string name, string text, bool visible)
    {
      // The new strip is only created here; it is placed in a panel later, when OnItemAdded sees
      // the insert.
      return new CommandToolStrip { Name = name, Text = text, DockAlignment = alignment, Application = this.Application, Visible = visible };
    }

    protected override void OnItemAdded(CollectionEventArgs<ICommandBar> e)
    {
      base.OnItemAdded(e);

      // Only Insert changes with an item are placed. The item must be a ToolStrip, or the cast
      // throws.
      if ((e.ChangeType == ChangeType.Insert) && (e.Item != null))
      {
        ToolStripPanel panel;
        ToolStrip toolStrip;
        Point location;

        panel = this.GetToolStripPanel(e.Item.DockAlignment);

        toolStrip = (ToolStrip)e.Item;

        location = this.GetStripLocation(panel, toolStrip);
        panel.Join(toolStrip, location.X, location.Y);
      }
    }

    protected override void OnItemRemoved(CollectionEventArgs<ICommandBar> e)
    {
      base.OnItemRemoved(e);

      if ((e.ChangeType == ChangeType.Remove) && (e.Item is ToolStrip))
      {
        Control parent;

        parent = (Control)e.Item;
        // The strip is removed from whatever control currently contains it.
        parent.Parent.Controls.Remove(parent);
      }
    }

    private ToolStripPanel GetToolStripPanel(DockAlignment alignment)
    {
      ToolStripPanel panel;

      switch (alignment)
      {
        case DockAlignment.Top:
          panel = this.TopToolStripPanel;
          break;

        case DockAlignment.Bottom:
          panel = this.BottomToolStripPanel;
          break;

        case DockAlignment.Left:
          panel = this.LeftToolStripPanel;
          break;

        case DockAlignment.Right:
          panel = this.RightToolStripPanel;
          break;

        default:
          // Any value other than the four sides, such as a combined or undefined value, throws
          // here.
          throw new InvalidEnumArgumentException("alignment", (int)alignment, typeof(DockAlignment));
      }

      return panel;
    }

    private Point GetStripLocation(ToolStripPanel panel, ToolStrip strip)
    {
      Padding rowMargin;
      int left;
      int rows;

      rowMargin = panel.RowMargin;
      left = rowMargin.Left;
      // The search starts on the last row. For example, with two rows and a strip height of 25 it
      // starts at y 25, even if the rows are not all that height.
      rows = Math.Max(0, panel.Rows.Length - 1) * strip.Height;

      foreach (Control item in panel.Controls.OfType<Control>())
      {
        // Suppose a control spans y 20 to 45 and ends at x 200, and the new strip is 100 wide. In
        // a panel 400 wide the strip goes at x 200. In a panel 250 wide it wraps to x 0, y 45.
        if (NumericExtensions.Between(rows, item.Top, item.Bottom))
        {
          left = item.Right;

          if (left + strip.Width < panel.Width)
          {
            continue;
          }

          // When the strip does not fit, it wraps to x 0 on the next row down. Later controls are
          // still checked against the new y.
          left = 0;

          rows += item.Height;
        }
      }

      return new Point(left, rows);
    }

    #endregion
  }
}
