/*
 * Lets the user pick a screen colour by dragging from the control. Pressing the left button
 * captures the mouse and takes a snapshot around the cursor. Each move while captured retakes the
 * snapshot and sets Color from its centre pixel, which raises ColorChanged when the colour
 * differs. Painting draws a square swatch of Color, then either the magnified snapshot or the
 * control's Text beside it. Releasing the button disposes the snapshot, so painting goes back to
 * the text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Picks a colour from the screen: press the mouse on the control and drag anywhere; the pixel
  /// under the cursor becomes the colour and a magnified view of its surroundings is shown.
  /// </summary>
  [DefaultEvent(nameof(ColorChanged))]
  public class ScreenColorPicker : Control
  {
    #region Static Fields

    /// <summary>
    /// Key for the ColorChanged handler in the control's Events list.
    /// </summary>
    private static readonly object _eventColorChanged = new object();

    #endregion

    #region Fields

    private Color _color = Color.Black;

    private Bitmap _snapshot;

    private int _zoom = 8;

    #endregion

    #region Constructors

    public ScreenColorPicker()
    {
      this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler ColorChanged
    {
      add { this.Events.AddHandler(_eventColorChanged, value); }
      remove { this.Events.RemoveHandler(_eventColorChanged, value); }
    }

    #endregion

    #region Properties

    [Category("Appearance")]
    [DefaultValue(typeof(Color), "Black")]
    public Color Color
    {
      get { return _color; }
      set
      {
        // Repaints and raises ColorChanged only when the value really changes.
        if (_color != value)
        {
          _color = value;
          this.Invalidate();
          (this.Events[_eventColorChanged] as EventHandler)?.Invoke(this, EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(8)]
    public int Zoom
    {
      get { return _zoom; }
      set
      {
        // Kept at least 1, since TakeSnapshot divides by it.
        _zoom = Math.Max(1, value);
        this.Invalidate();
      }
    }

    #endregion

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        _snapshot?.Dispose();
      }

      base.Dispose(disposing);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      if (e.Button == MouseButtons.Left)
      {
        // Capture keeps mouse messages arriving while the cursor is outside the control, and
        // OnMouseMove relies on this.
        this.Capture = true;
        this.Cursor = Cursors.Cross;
        this.TakeSnapshot();
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      if (this.Capture && e.Button == MouseButtons.Left)
      {
        this.TakeSnapshot();
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      this.Capture = false;
      this.Cursor = Cursors.Default;
      _snapshot?.Dispose();
      _snapshot = null;
      this.Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      Rectangle swatch;

      // The swatch is a square as tall as the client area, less one pixel so that its outline
      // fits.
      swatch = new Rectangle(0, 0, this.ClientSize.Height - 1, this.ClientSize.Height - 1);

      using (Brush brush = new SolidBrush(_color))
      {
        e.Graphics.FillRectangle(brush, swatch);
      }

      e.Graphics.DrawRectangle(SystemPens.ControlDark, swatch);

      if (_snapshot != null)
      {
        // Nearest-neighbour scaling with a half-pixel offset draws each captured pixel as a sharp
        // block of zoom by zoom pixels.
        e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
        e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
        e.Graphics.DrawImage(_snapshot, new Rectangle(swatch.Right + 4, 0, _snapshot.Width * _zoom, _snapshot.Height * _zoom));
      }
      else
      {
        TextRenderer.DrawText(e.Graphics, this.Text, this.Font, new Rectangle(swatch.Right + 4, 0, this.ClientSize.Width - swatch.Right - 4, this.ClientSize.Height), this.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
      }

      base.OnPaint(e);
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      this.Invalidate();
    }

    private void TakeSnapshot()
    {
      Size size;
      Point cursor;

      // Each dimension is the space beside the swatch divided by the zoom, forced odd by | 1 so
      // that there is a centre pixel. A 200 by 40 client at zoom 8 gives (200 - 40 - 4) / 8 = 19
      // by 40 / 8 = 5.
      size = new Size(Math.Max(1, (this.ClientSize.Width - this.ClientSize.Height - 4) / _zoom) | 1, Math.Max(1, this.ClientSize.Height / _zoom) | 1);
      cursor = Cursor.Position;

      _snapshot?.Dispose();
      _snapshot = new Bitmap(size.Width, size.Height);

      using (Graphics g = Graphics.FromImage(_snapshot))
      {
        // Copies an area centred on the cursor, so the centre pixel is the one under the cursor.
        g.CopyFromScreen(cursor.X - (size.Width / 2), cursor.Y - (size.Height / 2), 0, 0, size);
      }

      this.Color = _snapshot.GetPixel(size.Width / 2, size.Height / 2);
      // Repaints even when Color is unchanged, since the magnified view may still differ.
      this.Invalidate();
    }

    #endregion
  }
}
