/*
 * Implements a rotary knob that sets Angle, in degrees, from the pointer direction around the
 * control's centre. Pressing the left button starts tracking, each move while tracking recomputes
 * Angle, and releasing stops it. OnPaint draws, in order, a wireframe globe rotated by Angle, an
 * inner and outer ring with a zero-degree marker, and a thick line at Angle. Changes to Angle,
 * LineColor or Segments repaint the control and raise their matching events.
 */
#region Usings

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

#endregion

// ReSharper disable once CheckNamespace
namespace Cyotek.Drawing.Imaging.Effects.Design
{
  [DefaultProperty(nameof(Angle))]
  [DefaultEvent(nameof(AngleChanged))]
  public class Knob : Control
  {
    #region Private Fields

    /// <summary>
    /// Always normalised by the Angle setter to between -180 and 180 degrees.
    /// </summary>
    private double _angle;

    private int _largeChange;

    private Color _lineColor;

    /// <summary>
    /// Last pointer position seen by ProcessMouseMoveEvent, used to skip events where the pointer
    /// did not move.
    /// </summary>
    private Point _previousMousePosition;

    private int _segments;

    #endregion

    #region Private Constant Fields

    private static readonly object _eventAngleChanged = new object();

    private static readonly object _eventLargeChangeChanged = new object();

    private static readonly object _eventLineColorChanged = new object();

    private static readonly object _eventSegmentsChanged = new object();

    #endregion

    #region Constructors

    public Knob()
    {
      this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
      this.SetStyle(ControlStyles.Selectable, false);
      this.TabStop = false;

      this.LargeChange = 15;
      this.LineColor = SystemColors.ControlDark;
      this.Segments = 4;
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler AngleChanged
    {
      add
      {
        this.Events.AddHandler(_eventAngleChanged, value);
      }
      remove
      {
        this.Events.RemoveHandler(_eventAngleChanged, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler LargeChangeChanged
    {
      add
      {
        this.Events.AddHandler(_eventLargeChangeChanged, value);
      }
      remove
      {
        this.Events.RemoveHandler(_eventLargeChangeChanged, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler LineColorChanged
    {
      add
      {
        this.Events.AddHandler(_eventLineColorChanged, value);
      }
      remove
      {
        this.Events.RemoveHandler(_eventLineColorChanged, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler SegmentsChanged
    {
      add
      {
        this.Events.AddHandler(_eventSegmentsChanged, value);
      }
      remove
      {
        this.Events.RemoveHandler(_eventSegmentsChanged, value);
      }
    }

    #endregion

    #region Properties

    [DefaultValue(typeof(double), "0D")]
    [Category("Appearance")]
    public double Angle
    {
      get
      {
        return _angle;
      }
      set
      {
        // IEEERemainder folds any input into [-180, 180]. For example, 270 gives 270 - 360 = -90,
        // and 540 gives -180 because 1.5 rounds to the even quotient 2.
        var angle = Math.IEEERemainder(value, 360.0);

        if (_angle != angle)
        {
          _angle = angle;
          this.OnAngleChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Font Font
    {
      get
      {
        return base.Font;
      }
      set
      {
        base.Font = value;
      }
    }

    [DefaultValue(15)]
    [Category("Behavior")]
    public virtual int LargeChange
    {
      get
      {
        return _largeChange;
      }
      set
      {
        // Raises no repaint: LargeChange is only read when a Shift-snapped angle is computed from
        // the mouse.
        if (this.LargeChange != value)
        {
          _largeChange = value;
          this.OnLargeChangeChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(typeof(Color), nameof(SystemColors.ControlDark))]
    [Category("Appearance")]
    public virtual Color LineColor
    {
      get
      {
        return _lineColor;
      }
      set
      {
        if (this.LineColor != value)
        {
          _lineColor = value;
          this.OnLineColorChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(4)]
    [Category("Appearance")]
    public virtual int Segments
    {
      get
      {
        return _segments;
      }
      set
      {
        if (this.Segments != value)
        {
          _segments = value;
          this.OnSegmentsChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        base.Text = value;
      }
    }

    /// <summary>
    /// Set while the pointer is over the control; it thickens the outer ring and switches the angle
    /// line to the hot-track colour.
    /// </summary>
    protected bool IsHot { get; set; }

    /// <summary>
    /// True from a left-button press until release. Only while it is set do mouse moves change
    /// Angle.
    /// </summary>
    protected bool IsTracking { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Maps a relative angle to 0..359 degrees after rounding to an integer, e.g. -90 becomes 360 -
    /// 90 = 270.
    /// </summary>
    public int ConvertFromRelative(double value)
    {
      var temp = Convert.ToInt32(value);

      if (temp < 0)
      {
        temp = 360 - Math.Abs(temp);
      }

      return temp;
    }

    /// <summary>
    /// Inverse of ConvertFromRelative for angles above 180, e.g. 270 becomes -(360 - 270) = -90.
    /// Values up to 180 pass through unchanged.
    /// </summary>
    public double ConvertToRelative(int angle)
    {
      if (angle > 180)
      {
        angle = -(360 - angle);
      }

      return angle;
    }

    #endregion

    #region Protected Members

    protected virtual void OnAngleChanged(EventArgs e)
    {
      this.Invalidate();

      EventHandler handler;

      handler = (EventHandler)this.Events[_eventAngleChanged];

      handler?.Invoke(this, e);
    }

    protected override void OnClick(EventArgs e)
    {
      base.OnClick(e);

      // Replays the last recorded pointer position through ProcessMouseMoveEvent with tracking
      // forced on, then turns tracking off again.
      this.IsTracking = true;
      this.ProcessMouseMoveEvent(new MouseEventArgs(MouseButtons.Left, 1, _previousMousePosition.X, _previousMousePosition.Y, 0));
      this.IsTracking = false;
    }

    protected override void OnDoubleClick(EventArgs e)
    {
      base.OnDoubleClick(e);

      this.IsTracking = true;
      this.ProcessMouseMoveEvent(new MouseEventArgs(MouseButtons.Left, 1, _previousMousePosition.X, _previousMousePosition.Y, 0));
      this.IsTracking = false;
    }

    protected virtual void OnLargeChangeChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_eventLargeChangeChanged];

      handler?.Invoke(this, e);
    }

    protected virtual void OnLineColorChanged(EventArgs e)
    {
      this.Invalidate();

      EventHandler handler;

      handler = (EventHandler)this.Events[_eventLineColorChanged];

      handler?.Invoke(this, e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      // Starts tracking and applies the press position at once, so a click without dragging still
      // sets the angle.
      if (!this.IsTracking && e.Button == MouseButtons.Left)
      {
        this.IsTracking = true;

        this.ProcessMouseMoveEvent(e);
      }
    }

    protected override void OnMouseEnter(EventArgs e)
    {
      this.IsHot = true;

      this.Invalidate();
      base.OnMouseEnter(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      this.IsHot = false;

      this.Invalidate();
      base.OnMouseLeave(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      this.ProcessMouseMoveEvent(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      this.IsTracking = false;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

      this.DrawGlobe(e.Graphics);
      this.DrawRing(e.Graphics);
      this.DrawThetaLine(e.Graphics);
    }

    protected virtual void OnSegmentsChanged(EventArgs e)
    {
      this.Invalidate();

      EventHandler handler;

      handler = (EventHandler)this.Events[_eventSegmentsChanged];

      handler?.Invoke(this, e);
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Scales the x and y coordinates by scale and draws the segment flat, ignoring depth, only
    /// when both endpoints have z below 0.03.
    /// </summary>
    private void Draw3DLine(Graphics g, Pen p, double scale, double xs, double ys, double zs, double xe, double ye, double ze)
    {
      xs *= scale;
      xe *= scale;
      ys *= scale;
      ye *= scale;

      if (ze < 0.03 && zs < 0.03)
      {
        g.DrawLine(p, (float)xs, (float)ys, (float)xe, (float)ye);
      }
    }

    /// <summary>
    /// Coordinates are relative to the control centre through TranslateTransform. ResetTransform at
    /// the end clears it, which is why the ring and angle line add the centre themselves.
    /// </summary>
    private void DrawGlobe(Graphics g)
    {
      var center = this.GetCenter();
      var width = this.GetDiameter() / 3.0f;
      var segx = this.Segments;
      var theta = _angle * Math.PI / 180.0;
      double x;
      double y;
      double z;

      g.TranslateTransform(center.X, center.Y);

      using (var pen = new Pen(this.LineColor))
      {
        // Draws 2 x Segments meridians spaced 180/Segments degrees apart, offset by -Angle so the
        // globe turns with the knob. The default of 4 gives 8 meridians 45 degrees apart.
        for (var i = -segx; i < segx; i++)
        {
          // Starting latitude is -pi/2, the pole, where cos is 0, so every meridian begins at the
          // centre.
          var sinTheta = -1.5707963267948966;
          var longitude = -theta + (i * Math.PI / segx);

          x = Math.Cos(longitude) * Math.Cos(sinTheta);
          y = Math.Sin(longitude) * Math.Cos(sinTheta);
          z = Math.Sin(sinTheta);

          // Walks the latitude from the pole to the equator in steps of 90/(2 x Segments) degrees,
          // drawing each step from the previous point.
          for (var j = -segx * 4; j <= 0; j++)
          {
            double newY, newZ, newX;

            sinTheta = j * Math.PI / (segx * 8.0);
            newX = Math.Cos(longitude) * Math.Cos(sinTheta);
            newY = Math.Sin(longitude) * Math.Cos(sinTheta);
            newZ = Math.Sin(sinTheta);

            this.Draw3DLine(g, pen, width, x, y, z, newX, newY, newZ);

            x = newX;
            y = newY;
            z = newZ;
          }
        }
      }

      g.ResetTransform();
    }

    private void DrawRing(Graphics g)
    {
      var center = this.GetCenter();
      var diameter = this.GetDiameter();
      var innerDiameter = diameter / 3.0f;
      var outerDiameter = diameter / 2.0f;
      var innerRectangle = center.RectangleFromCenter(innerDiameter);
      var outerRectangle = center.RectangleFromCenter(outerDiameter);

      using (var pen = new Pen(this.LineColor))
      {
        // Short horizontal tick at angle 0 from the inner to the outer ring, marking the zero
        // reference.
        g.DrawLine(pen, center.X + innerDiameter, center.Y, center.X + outerDiameter, center.Y);
        g.DrawEllipse(pen, outerRectangle);
        g.DrawEllipse(pen, innerRectangle);
      }

      if (this.IsHot)
      {
        using (var pen = new Pen(this.LineColor, 2))
        {
          g.DrawEllipse(pen, outerRectangle);
        }
      }
    }

    private void DrawThetaLine(Graphics g)
    {
      var center = this.GetCenter();
      var diameter = this.GetDiameter();
      var innerDiameter = diameter / 3.0f;
      var outerDiameter = diameter / 2.0f;
      var theta = this.GetTheta();
      var cosTheta = (float)Math.Cos(theta);
      var sinTheta = (float)Math.Sin(theta);

      using (var pen = new Pen(this.IsHot ? SystemColors.HotTrack : this.ForeColor, 3.0f))
      {
        // Runs from diameter/3 to diameter/2 out from the centre along theta, matching the
        // distances used for the rings and the zero tick.
        g.DrawLine(pen, center.X + innerDiameter * cosTheta, center.Y + innerDiameter * sinTheta, center.X + outerDiameter * cosTheta, center.Y + outerDiameter * sinTheta);
      }
    }

    private Point GetCenter()
    {
      return this.ClientRectangle.Center();
    }

    private int GetDiameter()
    {
      // Leaves a 2-pixel margin on each side of the smaller client dimension, e.g. 100x80 gives
      // 76.
      return Math.Min(this.ClientSize.Width, this.ClientSize.Height) - 4;
    }

    private double GetTheta()
    {
      // Negated because screen y grows downward: Angle 90 gives theta = -pi/2, sin -1, and the
      // line points up, agreeing with Atan2(-y, x) in ProcessMouseMoveEvent.
      return -(this.Angle * 2 * Math.PI) / 360.0;
    }

    private void ProcessMouseMoveEvent(MouseEventArgs e)
    {
      bool mouseMoved;

      // While hovering without tracking, every move repaints so the hot state shows.
      if (!this.IsTracking)
      {
        this.Invalidate();
      }

      mouseMoved = e.Location != _previousMousePosition;

      _previousMousePosition = e.Location;

      if (this.IsTracking & mouseMoved)
      {
        var center = this.GetCenter();
        var x = e.X - center.X;
        var y = e.Y - center.Y;
        // y is negated so angles increase counter-clockwise from the right, as on a standard unit
        // circle.
        var atan = Math.Atan2(-y, x);

        if ((ModifierKeys & Keys.Shift) != 0)
        {
          // Rounds to the nearest 45-degree step index (-4..4) and multiplies it by LargeChange.
          // With the default 15, a pointer straight up gives atan = pi/2, 4 x 0.5 = 2, so Angle =
          // 30.
          this.Angle = Math.Round(4 * atan / Math.PI) * this.LargeChange;
        }
        else
        {
          // Converts radians to degrees, e.g. straight up gives 90 and straight down gives -90.
          this.Angle = (atan * 360) / (2 * Math.PI);
        }
      }
    }

    #endregion
  }
}
