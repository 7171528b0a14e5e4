/*
 * Draws a hue and saturation disc into a cached bitmap with a round marker at the current colour,
 * and turns a left click or drag back into a colour. Hue is the angle counter-clockwise from the
 * right of the centre, saturation is the distance from the centre divided by Radius, and lightness
 * is fixed at 0.5. OnPaint builds the bitmap whenever it is null. ResetWheel disposes the bitmap
 * and invalidates; it runs on resize, on a new Alpha or ColorStep, and on dispose. Setting
 * HslColor repaints and raises ColorChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A hue and saturation wheel: hue runs round the circle and saturation out from the centre.
  /// Clicking or dragging picks the colour shown there (lightness 0.5), keeping the alpha.
  /// </summary>
  [DefaultEvent(nameof(ColorChanged))]
  public class ColorWheel : Control
  {
    #region Static Fields

    private static readonly object _eventColorChanged = new object();

    #endregion

    #region Fields

    /// <summary>
    /// Opacity of the drawn wheel, 0–1, scaled to 0–255 for each pixel (0.5 → 127).
    /// </summary>
    private double _alpha = 1;

    private int _colorStep = 4;

    private HslColor _hslColor = new HslColor(Color.Black);

    private int _selectionSize = 10;

    private Bitmap _wheel;

    #endregion

    #region Constructors

    public ColorWheel()
    {
      this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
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

    /// <summary>
    /// The opacity (0-1) the wheel is drawn with.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(1.0)]
    public double Alpha
    {
      get { return _alpha; }
      set
      {
        _alpha = value;
        this.ResetWheel();
      }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(Color), "Black")]
    public Color Color
    {
      get { return _hslColor.ToRgbColor(); }
      set { this.HslColor = new HslColor(value); }
    }

    /// <summary>
    /// The hue step, in degrees, of the wheel's segments.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(4)]
    public int ColorStep
    {
      get { return _colorStep; }
      set
      {
        // Held within 1–359 degrees, so the division in CreateWheel never divides by zero.
        _colorStep = Math.Max(1, Math.Min(359, value));
        this.ResetWheel();
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public HslColor HslColor
    {
      get { return _hslColor; }
      set
      {
        _hslColor = value;
        this.Invalidate();
        this.OnColorChanged(EventArgs.Empty);
      }
    }

    [Category("Appearance")]
    [DefaultValue(10)]
    public int SelectionSize
    {
      get { return _selectionSize; }
      set
      {
        _selectionSize = value;
        this.Invalidate();
      }
    }

    protected PointF Center => new PointF(this.ClientSize.Width / 2F, this.ClientSize.Height / 2F);

    /// <summary>
    /// Half the shorter side, less half the marker and one pixel, so a marker on the rim stays
    /// inside the control. For example, 200×150 with size 10 gives 75 − 5 − 1 = 69; the result is
    /// never below 1.
    /// </summary>
    protected float Radius => Math.Max(1, (Math.Min(this.ClientSize.Width, this.ClientSize.Height) / 2F) - (_selectionSize / 2F) - 1);

    #endregion

    #region Methods

    /// <summary>
    /// The point of the wheel showing the hue and saturation of the colour.
    /// </summary>
    protected PointF GetColorLocation(HslColor color)
    {
      double angle;
      double distance;

      angle = color.H * Math.PI / 180;
      // Saturation is clamped to 0–1 so the marker never leaves the disc.
      distance = Math.Max(0, Math.Min(1, color.S)) * this.Radius;

      // Y is subtracted because screen Y grows downward: hue 90 at full saturation lies straight
      // above the centre.
      return new PointF(this.Center.X + (float)(Math.Cos(angle) * distance), this.Center.Y - (float)(Math.Sin(angle) * distance));
    }

    protected void DrawMarker(Graphics g, HslColor color, int size)
    {
      PointF location;
      RectangleF bounds;

      location = this.GetColorLocation(color);
      bounds = new RectangleF(location.X - (size / 2F), location.Y - (size / 2F), size, size);

      using (Brush brush = new SolidBrush(color.ToRgbColor()))
      {
        g.FillEllipse(brush, bounds);
      }

      // A black ring, plus a white ring 1 pixel inside it, keeps the marker visible on both light
      // and dark hues.
      g.DrawEllipse(Pens.Black, bounds);
      bounds.Inflate(-1, -1);
      g.DrawEllipse(Pens.White, bounds);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Frees the cached wheel bitmap.
        this.ResetWheel();
      }

      base.Dispose(disposing);
    }

    protected virtual void OnColorChanged(EventArgs e)
    {
      (this.Events[_eventColorChanged] as EventHandler)?.Invoke(this, e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      if (e.Button == MouseButtons.Left)
      {
        // Focus is possible because the Selectable style is set. A move changes the colour only
        // while the left button is held, so a drag follows the pointer.
        this.Focus();
        this.SetColor(e.Location);
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      if (e.Button == MouseButtons.Left)
      {
        this.SetColor(e.Location);
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      if (_wheel == null)
      {
        _wheel = this.CreateWheel();
      }

      e.Graphics.DrawImageUnscaled(_wheel, 0, 0);
      // Antialiasing is set after the bitmap is drawn, so it smooths only the marker.
      e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

      this.DrawMarker(e.Graphics, _hslColor, _selectionSize);

      base.OnPaint(e);
    }

    protected override void OnResize(EventArgs e)
    {
      this.ResetWheel();

      base.OnResize(e);
    }

    private Bitmap CreateWheel()
    {
      Bitmap bitmap;
      PointF center;
      float radius;

      bitmap = new Bitmap(Math.Max(1, this.ClientSize.Width), Math.Max(1, this.ClientSize.Height));
      center = this.Center;
      radius = this.Radius;

      for (int y = 0; y < bitmap.Height; y++)
      {
        for (int x = 0; x < bitmap.Width; x++)
        {
          double dx;
          double dy;
          double distance;

          dx = x - center.X;
          // Flipped as in GetColorLocation, so pixel angles match the marker's angles.
          dy = center.Y - y;
          distance = Math.Sqrt((dx * dx) + (dy * dy));

          // Pixels beyond the radius are left unset.
          if (distance <= radius)
          {
            double hue;

            // Atan2 gives −180 to 180 degrees; adding 360 and taking % 360 maps this to 0–360. For
            // example, a point straight below the centre gives −90 → 270.
            hue = (Math.Atan2(dy, dx) * 180 / Math.PI + 360) % 360;
            // Flooring to a multiple of ColorStep draws the wheel in segments: with step 4, hue
            // 47.3 is drawn as 44.
            hue = Math.Floor(hue / _colorStep) * _colorStep;

            bitmap.SetPixel(x, y, new HslColor((int)(_alpha * 255), hue, distance / radius, 0.5).ToRgbColor());
          }
        }
      }

      return bitmap;
    }

    private void ResetWheel()
    {
      _wheel?.Dispose();
      _wheel = null;
      this.Invalidate();
    }

    private void SetColor(Point point)
    {
      double dx;
      double dy;

      dx = point.X - this.Center.X;
      dy = this.Center.Y - point.Y;

      // Uses the same mapping as the drawing, with saturation capped at 1 so a point outside the
      // rim picks the rim colour. The hue is not snapped to ColorStep, and alpha is kept from the
      // current colour.
      this.HslColor = new HslColor(_hslColor.A, (Math.Atan2(dy, dx) * 180 / Math.PI + 360) % 360, Math.Min(1, Math.Sqrt((dx * dx) + (dy * dy)) / this.Radius), 0.5);
    }

    #endregion
  }
}
