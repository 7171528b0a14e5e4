/*
 * Tracks a rubber-band selection drag inside a control from a fixed anchor point. UpdateDrag turns
 * the anchor and current point into a rectangle and starts dragging only once that rectangle
 * exceeds the system drag size. While dragging, it captures the mouse, repaints the affected area
 * and asks the selection controller to select within the rectangle. EndDrag makes a final update
 * and releases capture if dragging began.
 */
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Win32;

namespace Cyotek.Windows.Forms
{
  internal sealed class LinkLabelDragTracker
  {
    #region Fields

    private readonly Size _dragSize = SystemInformation.DragSize;

    private readonly Point _dragStart;

    private readonly Control _owner;

    private readonly SelectionController _selectionController;

    private Rectangle _bounds;

    private bool _dragging;

    private Rectangle _lastRectangle;

    private bool _visible;

    #endregion

    #region  Constructors

    public LinkLabelDragTracker(Control owner, SelectionController selectionController, Point dragStart)
    {
      _owner = owner;
      _dragStart = dragStart;
      _selectionController = selectionController;
    }

    #endregion

    #region Properties

    public Rectangle DragRectangle => _bounds;

    public bool IsDragging => _dragging;

    public bool IsActive
    {
      get { return _visible; }
      set { _visible = value; }
    }

    #endregion

    #region  Methods

    public void DrawSelection(Graphics graphics)
    {
      Rectangle rectangle = _bounds;

      if (_visible)
      {
        // When active, the rectangle gets a translucent highlight fill and outline; otherwise it
        // gets a focus rectangle.
        using (Brush backBrush = new SolidBrush(Color.FromArgb(125, SystemColors.Highlight)))
        {
          using (Pen pen = new Pen(Color.FromArgb(125, SystemColors.Highlight)))
          {
            // One pixel is taken off the width and height because DrawRectangle draws one pixel
            // past them, which keeps the outline within the bounds.
            graphics.FillRectangle(backBrush, rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
            graphics.DrawRectangle(pen, rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
          }
        }
      }
      else
      {
        RenderSupport.DrawFocusRectangle(graphics, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
      }
    }

    public void EndDrag(Point point)
    {
      UpdateDrag(point);

      if (_dragging)
      {
        NativeMethods.ReleaseCapture();
      }
    }

    public void UpdateDrag(Point point)
    {
      int x, y, width, height;

      // Orders the anchor and the point so the size is never negative. For example, anchor (50,50)
      // and point (20,80) give x 20, width 30, y 50 and height 30.
      if (point.X < _dragStart.X)
      {
        x = point.X;
        width = _dragStart.X - x;
      }
      else
      {
        x = _dragStart.X;
        width = point.X - x;
      }

      if (point.Y < _dragStart.Y)
      {
        y = point.Y;
        height = _dragStart.Y - y;
      }
      else
      {
        y = _dragStart.Y;
        height = point.Y - y;
      }

      // The comparison is strict, so with a 4×4 drag size a 4-pixel move does not start a drag.
      // Capture is taken once, on the first move past the threshold.
      if (!_dragging && (width > _dragSize.Width || height > _dragSize.Height))
      {
        _dragging = true;
        NativeMethods.SetCapture(_owner.Handle);
      }

      if (_dragging)
      {
        _lastRectangle = _bounds;
        _bounds = new Rectangle(x, y, width, height);
        // The old and new bounds are invalidated together, so when the rectangle shrinks, the area
        // it left is repainted.
        _owner.Invalidate(Rectangle.Union(_lastRectangle, _bounds));
        _selectionController.SelectItemsInRectangle(_bounds);
      }
    }

    #endregion
  }
}
