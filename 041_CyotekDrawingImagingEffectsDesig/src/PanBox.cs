/*
 * Draws a bordered pad with crosshair lines at a stored position, and sets that position from
 * left-button presses and drags. Mouse coordinates become 0–1 fractions of the client size. The
 * Position setter clamps them, repaints, and raises PositionChanged only when the value really
 * changes. PanStart is raised before the first position update of a press, so its handlers run
 * while Position still holds the earlier value.
 */
#region Usings

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Cyotek.Drawing.Imaging.Effects.Design
{
  /// <summary>
  /// Square pad picking a position by dragging a marker. Position is relative: 0 to 1 on each axis
  /// (left/top to right/bottom). PanStart is raised when a drag begins.
  /// </summary>
  [DefaultProperty(nameof(Position))]
  [DefaultEvent(nameof(PositionChanged))]
  public class PanBox : Control
  {
    #region Private Fields

    /// <summary>
    /// Handlers are stored in Control.Events under these key objects, not in a field for each
    /// event.
    /// </summary>
    private static readonly object _eventPanStart = new object();

    private static readonly object _eventPositionChanged = new object();

    private PointF _position;

    #endregion

    #region Constructors

    public PanBox()
    {
      // Double buffering with ResizeRedraw repaints the whole pad without flicker whenever it is
      // resized.
      this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
      // The pad never takes keyboard focus.
      this.SetStyle(ControlStyles.Selectable, false);
      this.TabStop = false;
    }

    #endregion

    #region Events

    [Category("Action")]
    public event EventHandler PanStart
    {
      add { this.Events.AddHandler(_eventPanStart, value); }
      remove { this.Events.RemoveHandler(_eventPanStart, value); }
    }

    [Category("Property Changed")]
    public event EventHandler PositionChanged
    {
      add { this.Events.AddHandler(_eventPositionChanged, value); }
      remove { this.Events.RemoveHandler(_eventPositionChanged, value); }
    }

    #endregion

    #region Properties

    [Category("Appearance")]
    [DefaultValue(typeof(PointF), "0, 0")]
    public PointF Position
    {
      get { return _position; }
      set
      {
        // Each axis is clamped to 0–1, so (1.3, -0.2) becomes (1, 0).
        value = new PointF(Math.Max(0, Math.Min(1, value.X)), Math.Max(0, Math.Min(1, value.Y)));

        // Setting the same value again neither repaints nor raises the event, so a drag over one
        // point sends no extra events.
        if (_position != value)
        {
          _position = value;
          this.Invalidate();
          (this.Events[_eventPositionChanged] as EventHandler)?.Invoke(this, EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Turns a relative position (0 to 1) into a value from 0 to <paramref name="maximum"/>.
    /// </summary>
    public int ConvertFromRelative(float relative, int maximum)
    {
      // Math.Round rounds halves to even: 0.5 × 99 = 49.5 becomes 50.
      return (int)Math.Round(relative * maximum);
    }

    /// <summary>
    /// Turns a value from 0 to <paramref name="maximum"/> into a relative position (0 to 1).
    /// </summary>
    public float ConvertToRelative(int value, int maximum)
    {
      // A maximum of zero or less gives 0 instead of dividing by zero.
      return maximum > 0 ? value / (float)maximum : 0;
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      if (e.Button == MouseButtons.Left)
      {
        (this.Events[_eventPanStart] as EventHandler)?.Invoke(this, EventArgs.Empty);
        this.SetPosition(e.Location);
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      // During a move, e.Button lists the buttons held down, so this runs only while the left
      // button is held.
      if (e.Button == MouseButtons.Left)
      {
        this.SetPosition(e.Location);
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      Rectangle bounds;
      Point marker;

      base.OnPaint(e);

      bounds = this.ClientRectangle;
      // The rectangle is shrunk by one because DrawRectangle draws Width + 1 pixels across;
      // otherwise the right and bottom edges would fall outside the client area.
      bounds.Width--;
      bounds.Height--;
      // With a client width of 101, bounds.Width is 100 and Position.X 0.25 puts the marker at X
      // 25.
      marker = new Point(bounds.X + (int)(_position.X * bounds.Width), bounds.Y + (int)(_position.Y * bounds.Height));

      e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds);
      e.Graphics.DrawLine(this.Enabled ? SystemPens.ControlText : SystemPens.GrayText, marker.X, bounds.Top, marker.X, bounds.Bottom);
      e.Graphics.DrawLine(this.Enabled ? SystemPens.ControlText : SystemPens.GrayText, bounds.Left, marker.Y, bounds.Right, marker.Y);
    }

    private void SetPosition(Point location)
    {
      Size size;

      size = this.ClientSize;

      // Dividing by size − 1 maps the last pixel to 1.0, matching the painted range; points
      // dragged outside the pad are clamped by the Position setter.
      this.Position = new PointF(this.ConvertToRelative(location.X, size.Width - 1), this.ConvertToRelative(location.Y, size.Height - 1));
    }

    #endregion
  }
}
