/*
 * Draws Windows Forms tool strips in an Office 2007 style by extending the professional renderer
 * with a color table built for a chosen theme. The theme changes only the text and arrow colors of
 * Outlook-themed menu and status strips. The background overrides paint a two-band vertical
 * gradient on status strips. Toolbars and tool strip panels get a gradient mapped from their
 * parent's or form's full height, so strips stacked in one container continue the same gradient.
 * Each paint call creates its own brushes and pens and disposes them afterwards.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  public class Office2007ToolStripRenderer : ToolStripProfessionalRenderer
  {
    #region Fields

    private readonly Office2007ColorTable _colorTable;
    private readonly Office2007Theme _theme;

    #endregion
    
    #region Constructors

    /// <summary>
    /// Builds the color table from the theme with Office2007ColorTable.Create, so callers need only
    /// pick a theme.
    /// </summary>
    public Office2007ToolStripRenderer(Office2007Theme theme)
      : this(theme, Office2007ColorTable.Create(theme))
    {
    }

    public Office2007ToolStripRenderer(Office2007Theme theme, Office2007ColorTable colorTable)
      : base(colorTable)
    {
      _theme = theme;
      // The base renderer keeps the table it was given; casting it back exposes the status strip
      // colors used when painting.
      _colorTable = (Office2007ColorTable) this.ColorTable;
    }

    #endregion
    
    #region Public Properties

    public Office2007Theme Theme
    {
      get { return _theme; }
    }

    #endregion
    
    #region Overridden Methods

    protected override void OnRenderArrow(ToolStripArrowRenderEventArgs eventArgs)
    {
      // Access leaves the arguments unchanged. Outlook turns the arrow white only for idle items
      // on menu or status strips, and selected or pressed items keep the base color.
      switch (_theme)
      {
        case Office2007Theme.Access:
          break;
        case Office2007Theme.Outlook:
          ToolStripItem item = eventArgs.Item;
          System.Windows.Forms.ToolStrip currentParent = item.GetCurrentParent();
          if (!item.Selected && !item.Pressed && (currentParent is System.Windows.Forms.MenuStrip || currentParent is StatusStrip))
          {
            eventArgs.ArrowColor = Color.White;
          }
          break;
      }

      base.OnRenderArrow(eventArgs);
    }

    protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs eventArgs)
    {
      // Follows the same rule as OnRenderArrow, so text and arrows on idle Outlook menu and status
      // items are both white.
      switch (_theme)
      {
        case Office2007Theme.Access:
          break;
        case Office2007Theme.Outlook:
          ToolStripItem item = eventArgs.Item;
          System.Windows.Forms.ToolStrip currentParent = item.GetCurrentParent();
          if (!item.Selected && !item.Pressed && (currentParent is System.Windows.Forms.MenuStrip || currentParent is StatusStrip))
          {
            eventArgs.TextColor = Color.White;
          }
          break;
      }

      base.OnRenderItemText(eventArgs);
    }

    protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs eventArgs)
    {
      // The base renderer paints first, and the status strip bands or the toolbar gradient are
      // then drawn over it.
      base.OnRenderToolStripBackground(eventArgs);
      StatusStrip strip = eventArgs.ToolStrip as StatusStrip;

      if (strip != null)
      {
        Rectangle elevatedRectangle = eventArgs.AffectedBounds;
        int x = elevatedRectangle.X;
        int y = elevatedRectangle.Y + 1;
        int width = elevatedRectangle.Width;
        // For a 22-pixel-high strip, 22*2/5 gives 8 by integer division. The highlight band then
        // covers rows 1 to 8 and the flat band starts at row 9 with a height of 22-8-1 = 13. Row 0
        // is left uncovered for the border line drawn in OnRenderToolStripBorder.
        int elevatedHeight = elevatedRectangle.Height*2/5;
        elevatedRectangle = eventArgs.AffectedBounds;

        Rectangle elevatedBounds = new Rectangle(x, y, width, elevatedHeight);
        Brush elevatedBrush = null;
        Rectangle flatRectangle = new Rectangle(x, y + elevatedHeight, width, (elevatedRectangle.Height - elevatedHeight) - 1);
        Brush flatBrush = null;

        // The finally block disposes any brush that was created, even if the second constructor or
        // a fill throws.
        try
        {
          elevatedBrush = new LinearGradientBrush(elevatedBounds, _colorTable.StatusStripHighlightGradientBegin, _colorTable.StatusStripHighlightGradientEnd, LinearGradientMode.Vertical);
          flatBrush = new LinearGradientBrush(flatRectangle, _colorTable.StatusStripBackgroundGradientBegin, _colorTable.StatusStripBackgroundGradientEnd, LinearGradientMode.Vertical);

          eventArgs.Graphics.FillRectangle(elevatedBrush, elevatedBounds);
          eventArgs.Graphics.FillRectangle(flatBrush, flatRectangle);
        }
        finally
        {
          if (elevatedBrush != null)
          {
            elevatedBrush.Dispose();
          }

          if (flatBrush != null)
          {
            flatBrush.Dispose();
          }
        }
      }
      else if (!(eventArgs.ToolStrip is System.Windows.Forms.MenuStrip))
      {
        // apply gradient to toolbars

        System.Windows.Forms.ToolStrip toolstrip = eventArgs.ToolStrip;
        Control control = toolstrip.Parent;

        // Skips painting when there is no parent or its client area is empty, since the gradient's
        // start and end points would then coincide.
        if (control != null && control.ClientRectangle.Width > 0 && control.ClientRectangle.Height > 0)
        {
          Point zero = new Point(0, 0);
          Point endPoint = new Point(0, control.ClientRectangle.Height);
          Point startPoint = control.PointToScreen(zero);

          // Maps the parent's top and bottom through screen coordinates into this strip's client
          // space. For a strip at y=30 in a 100-pixel parent, the gradient runs from y=-30 to
          // y=70, so each strip draws only its own slice of one shared gradient.
          startPoint = toolstrip.PointToClient(startPoint);
          endPoint = control.PointToScreen(endPoint);
          endPoint = toolstrip.PointToClient(endPoint);

          using (LinearGradientBrush brush = new LinearGradientBrush(startPoint, endPoint, this.ColorTable.ToolStripPanelGradientBegin, this.ColorTable.ToolStripPanelGradientEnd))
          {
            eventArgs.Graphics.FillRectangle(brush, toolstrip.ClientRectangle);
          }
        }
      }
    }

    protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs eventArgs)
    {
      base.OnRenderToolStripBorder(eventArgs);

      // Only status strips get a border: one line across the top row of the affected bounds.
      if (eventArgs.ToolStrip is StatusStrip)
      {
        using (Pen pen = new Pen(_colorTable.StatusStripBorder))
        {
          Rectangle affectedBounds = eventArgs.AffectedBounds;
          int left = affectedBounds.X;
          int top = affectedBounds.Y;
          int width = affectedBounds.Width;
          Point start = new Point(left, top);
          Point end = new Point(left + width, top);

          eventArgs.Graphics.DrawLine(pen, start, end);
        }
      }
    }

    protected override void OnRenderToolStripPanelBackground(ToolStripPanelRenderEventArgs eventArgs)
    {
      base.OnRenderToolStripPanelBackground(eventArgs);
      ToolStripPanel panel = eventArgs.ToolStripPanel;
      Form form = panel.ParentForm;

      // Uses the form's client height the same way the toolbar branch uses the parent's, so the
      // panel matches the toolbars' gradient.
      if (form != null && form.ClientRectangle.Width > 0 && form.ClientRectangle.Height > 0)
      {
        Point zero = new Point(0, 0);
        Point startPoint = form.PointToScreen(zero);
        Point endPoint = new Point(0, form.ClientRectangle.Height);
        
        startPoint = form.PointToScreen(zero);
        endPoint = form.PointToScreen(endPoint);
        startPoint = panel.PointToClient(startPoint);
        endPoint = panel.PointToClient(endPoint);

        using (LinearGradientBrush brush = new LinearGradientBrush(startPoint, endPoint, this.ColorTable.ToolStripPanelGradientBegin, this.ColorTable.ToolStripPanelGradientEnd))
        {
          eventArgs.Graphics.FillRectangle(brush, panel.ClientRectangle);
        }
      }
    }

    #endregion
  }
}
