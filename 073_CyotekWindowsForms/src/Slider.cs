/*
 * Draws a slider whose thumb position stands for an integer Value between Minimum and Maximum, and
 * moves that value in response to keyboard, mouse drag and mouse wheel input. Property setters
 * store a new value only when it differs, then call a matching On...Changed method that repaints
 * or recomputes geometry and raises the event. PositionThumb turns Value, range, orientation,
 * thumb size and client size into the thumb, bar and elapsed-bar rectangles, which OnPaint draws
 * and ProcessMouseEvent hit-tests. It must run after any change that moves the thumb and before
 * the next paint. While the thumb is hovered or dragged, a lazily created tooltip shows the
 * current value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Cyotek.Drawing;

namespace Cyotek.Windows.Forms
{
  [DefaultEvent("ValueChanged")]
  [DefaultProperty("Value")]
  public class Slider : Control
  {
    #region Constants

    /// <summary>
    /// Each object below is a distinct key into the control's Events list. The event accessors and
    /// the On...Changed methods look handlers up by this reference, so every key must stay unique.
    /// </summary>
    private static readonly object EventBarBorderColorChanged = new object();

    private static readonly object EventBarColorChanged = new object();

    private static readonly object EventElapsedBarColorChanged = new object();

    private static readonly object EventLargeChangeChanged = new object();

    private static readonly object EventMaximumChanged = new object();

    private static readonly object EventMinimumChanged = new object();

    private static readonly object EventOrientationChanged = new object();

    private static readonly object EventSmallChangeChanged = new object();

    private static readonly object EventThumbBorderColorChanged = new object();

    private static readonly object EventThumbColorChanged = new object();

    private static readonly object EventThumbRoundRectSizeChanged = new object();

    private static readonly object EventThumbShapeChanged = new object();

    private static readonly object EventThumbSizeChanged = new object();

    private static readonly object EventValueChanged = new object();

    #endregion Constants

    #region Fields

    private Color _barBorderColor;

    private Color _barColor;

    /// <summary>
    /// Computed by PositionThumb from the client rectangle. It is inset one pixel along the track
    /// and by a third of the cross size on each side.
    /// </summary>
    private Rectangle _barRectangle;

    private Color _elapsedBarColor;

    /// <summary>
    /// A copy of the bar rectangle, shortened so it runs from the bar's start to about the centre
    /// of the thumb.
    /// </summary>
    private Rectangle _elapsedBarRectangle;

    private int _largeChange;

    private int _maximum;

    private int _minimum;

    private Orientation _orientation;

    private int _smallChange;

    private Color _thumbBorderColor;

    private Color _thumbColor;

    /// <summary>
    /// The thumb bounds in client coordinates. Drawing, the default thumb path and mouse hit
    /// testing all read it, so it is only as current as the last PositionThumb call.
    /// </summary>
    private Rectangle _thumbRectangle;

    private Size _thumbRoundRectSize;

    /// <summary>
    /// Optional custom thumb outline. When null, CreateThumbPath builds a path on each paint. When
    /// set, PositionThumb derives ThumbSize from its bounds.
    /// </summary>
    private GraphicsPath _thumbShape;

    private int _thumbSize;

    /// <summary>
    /// Created on first use by ShowThumbToolTip and disposed with the control.
    /// </summary>
    private ToolTip _thumbToolTip;

    private int _value;

    /// <summary>
    /// True while the pointer is over the thumb rectangle. Set by ProcessMouseEvent and cleared by
    /// OnMouseLeave.
    /// </summary>
    private bool _isThumbHot;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Slider"/> class.
    /// </summary>
    public Slider()
    {
      // UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer make OnPaint do all drawing into
      // a buffer. ResizeRedraw repaints on every resize, and Selectable lets the control take
      // focus so key presses reach OnKeyDown.
      this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

      // These defaults match the DefaultValue attributes on the properties. The rectangles stay
      // empty until PositionThumb first runs, for example from OnResize.
      _barBorderColor = SystemColors.ScrollBar;
      _barColor = SystemColors.ControlLight;
      _largeChange = 5;
      _maximum = 100;
      _minimum = 0;
      _thumbBorderColor = SystemColors.ControlDark;
      _thumbColor = SystemColors.Control;
      _thumbRoundRectSize = new Size(8, 8);
      _thumbSize = 11;
      _value = 0;
      _orientation = Orientation.Horizontal;
      _smallChange = 1;
      _elapsedBarColor = SystemColors.ControlLight;

      // With StandardDoubleClick off, the DoubleClick event is not raised, so rapid presses are
      // handled only as ordinary mouse input.
      this.SetStyle(ControlStyles.StandardDoubleClick, false);
    }

    #endregion Constructors

    #region Events

    /// <summary>
    /// Occurs when <see cref="BarBorderColor"/> changed.
    /// </summary>
    [Category("Property Changed")]
    public event System.EventHandler BarBorderColorChanged
    {
      // Handlers are stored in the inherited Events list under this key. Adding several handlers
      // combines them into one delegate.
      add { this.Events.AddHandler(EventBarBorderColorChanged, value); }
      remove { this.Events.RemoveHandler(EventBarBorderColorChanged, value); }
    }

    /// <summary>
    /// Occurs when <see cref="BarColor"/> changed.
    /// </summary>
    [Category("Property Changed")]
    public event System.EventHandler BarColorChanged
    {
      add { this.Events.AddHandler(EventBarColorChanged, value); }
      remove { this.Events.RemoveHandler(EventBarColorChanged, value); }
    }

    /// <summary>
    /// Occurs when <see cref="ElapsedBarColor"/> changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ElapsedBarColorChanged
    {
      add { this.Events.AddHandler(EventElapsedBarColorChanged, value); }
      remove { this.Events.RemoveHandler(EventElapsedBarColorChanged, value); }
    }

    /// <summary>
    /// Occurs when <see cref="LargeChange"/> changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler LargeChangeChanged
    {
      add { this.Events.AddHandler(EventLargeChangeChanged, value); }
      remove { this.Events.RemoveHandler(EventLargeChangeChanged, value); }
    }

    /// <summary>
    /// Occurs when <see cref="Maximum"/> changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler MaximumChanged
    {
      add { this.Events.AddHandler(EventMaximumChanged, value); }
      remove { this.Events.RemoveHandler(EventMaximumChanged, value); }
    }

    /// <summary>
    /// Occurs when <see cref="Minimum"/> changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler MinimumChanged
    {
      add { this.Events.AddHandler(EventMinimumChanged, value); }
      remove { this.Events.RemoveHandler(EventMinimumChanged, value); }
    }

    /// <summary>
    /// Occurs when <see cref="Orientation"/> changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler OrientationChanged
    {
      add { this.Events.AddHandler(EventOrientationChanged, value); }
      remove { this.Events.RemoveHandler(EventOrientationChanged, value); }
    }

    /// <summary>
    /// Occurs when <see cref="SmallChange"/> changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler SmallChangeChanged
    {
      add { this.Events.AddHandler(EventSmallChangeChanged, value); }
      remove { this.Events.RemoveHandler(EventSmallChangeChanged, value); }
    }

    /// <summary>
    /// Occurs when <see cref="ThumbBorderColor"/> changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ThumbBorderColorChanged
    {
      add { this.Events.AddHandler(EventThumbBorderColorChanged, value); }
      remove { this.Events.RemoveHandler(EventThumbBorderColorChanged, value); }
    }

    /// <summary>
    /// Occurs when <see cref="ThumbColor"/> changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ThumbColorChanged
    {
      add { this.Events.AddHandler(EventThumbColorChanged, value); }
      remove { this.Events.RemoveHandler(EventThumbColorChanged, value); }
    }

    /// <summary>
    /// Occurs when <see cref="ThumbRoundRectSize"/> changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ThumbRoundRectSizeChanged
    {
      add { this.Events.AddHandler(EventThumbRoundRectSizeChanged, value); }
      remove { this.Events.RemoveHandler(EventThumbRoundRectSizeChanged, value); }
    }

    /// <summary>
    /// Occurs when <see cref="ThumbShape"/> changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ThumbShapeChanged
    {
      add { this.Events.AddHandler(EventThumbShapeChanged, value); }
      remove { this.Events.RemoveHandler(EventThumbShapeChanged, value); }
    }

    /// <summary>
    /// Occurs when <see cref="ThumbSize"/> changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ThumbSizeChanged
    {
      add { this.Events.AddHandler(EventThumbSizeChanged, value); }
      remove { this.Events.RemoveHandler(EventThumbSizeChanged, value); }
    }

    /// <summary>
    /// Occurs when <see cref="Value"/> changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ValueChanged
    {
      add { this.Events.AddHandler(EventValueChanged, value); }
      remove { this.Events.RemoveHandler(EventValueChanged, value); }
    }

    #endregion Events

    #region Properties

    /// <summary>
    /// Gets or sets the colour used to draw the outer bar border.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(typeof(Color), "ScrollBar")]
    public virtual Color BarBorderColor
    {
      get { return _barBorderColor; }
      set
      {
        // The comparison makes assigning the current colour a no-op: there is no repaint and no
        // event.
        if (this.BarBorderColor != value)
        {
          _barBorderColor = value;

          this.OnBarBorderColorChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the colour used to draw the inner bar.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(typeof(Color), "ControlLight")]
    public virtual Color BarColor
    {
      get { return _barColor; }
      set
      {
        if (this.BarColor != value)
        {
          _barColor = value;

          this.OnBarColorChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the color used to draw the elapsed bar.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(typeof(Color), "ControlLight")]
    public virtual Color ElapsedBarColor
    {
      get { return _elapsedBarColor; }
      set
      {
        if (this.ElapsedBarColor != value)
        {
          _elapsedBarColor = value;

          this.OnElapsedBarColorChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the font of the text displayed by the control.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Font Font
    {
      // Overridden only to hide the property from the property grid and from designer
      // serialization. The paint code here draws no text.
      get { return base.Font; }
      set { base.Font = value; }
    }

    /// <summary>
    /// Gets or sets the foreground color of the control.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color ForeColor
    {
      get { return base.ForeColor; }
      set { base.ForeColor = value; }
    }

    /// <summary>
    /// Gets or sets the value to be added or subtracted to the <see cref="Slider"/> when the scroll box is moved a large distance.
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(5)]
    public virtual int LargeChange
    {
      get { return _largeChange; }
      set
      {
        if (this.LargeChange != value)
        {
          // Not validated. The value is used as the Shift+arrow and Page key step and in the mouse
          // wheel formula.
          _largeChange = value;

          this.OnLargeChangeChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets a numeric value that represents the maximum position of the <see cref="Slider"/>.
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(100)]
    public virtual int Maximum
    {
      get { return _maximum; }
      set
      {
        // The check runs before any change, so a throw leaves the range untouched. Maximum equal
        // to Minimum is allowed and collapses the range, and PositionThumb then puts the thumb at
        // offset 0.
        if (value < this.Minimum)
        {
          throw new System.ArgumentOutOfRangeException("value", value, "Value must be greater than or equal to Minimum");
        }

        if (this.Maximum != value)
        {
          _maximum = value;
          // OnMaximumChanged pulls Value down into the new range before the event is raised.
          this.OnMaximumChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets a numeric value that represents the minimum position of the <see cref="Slider"/>.
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(0)]
    public virtual int Minimum
    {
      get { return _minimum; }
      set
      {
        // Because each bound is checked against the other, order matters when moving the whole
        // range. To go from 0..100 to 200..300, set Maximum to 300 before Minimum to 200; the
        // reverse order throws.
        if (value > this.Maximum)
        {
          throw new System.ArgumentOutOfRangeException("value", value, "Value must be less than or equal to Maximum");
        }
        else if (this.Minimum != value)
        {
          _minimum = value;
          this.OnMinimumChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the orientation of the <see cref="Slider"/>.
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(typeof(Orientation), "Horizontal")]
    public virtual Orientation Orientation
    {
      get { return _orientation; }
      set
      {
        if (this.Orientation != value)
        {
          // OnOrientationChanged also swaps the control's width and height.
          _orientation = value;
          this.OnOrientationChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets a value to be added or subtracted to the <see cref="Slider"/> when the scroll box is moved a minimal distance.
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(1)]
    public virtual int SmallChange
    {
      get { return _smallChange; }
      set
      {
        if (this.SmallChange != value)
        {
          // Not validated. This is the arrow-key step when Shift is not held.
          _smallChange = value;

          this.OnSmallChangeChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the text associated with this control.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override string Text
    {
      get { return base.Text; }
      set { base.Text = value; }
    }

    /// <summary>
    /// Gets or sets the color used to draw the thumb border.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(typeof(Color), "ControlDark")]
    public virtual Color ThumbBorderColor
    {
      get { return _thumbBorderColor; }
      set
      {
        if (this.ThumbBorderColor != value)
        {
          _thumbBorderColor = value;
          this.OnThumbBorderColorChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the colour used to draw the thumb.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(typeof(Color), "Control")]
    public virtual Color ThumbColor
    {
      get { return _thumbColor; }
      set
      {
        if (this.ThumbColor != value)
        {
          _thumbColor = value;

          this.OnThumbColorChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the round rectangle size used when <see cref="ThumbShape"/> is a round rectangle.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(typeof(Size), "8, 8")]
    public virtual Size ThumbRoundRectSize
    {
      get { return _thumbRoundRectSize; }
      set
      {
        if (this.ThumbRoundRectSize != value)
        {
          _thumbRoundRectSize = value;

          this.OnThumbRoundRectSizeChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the shape of the thumb.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual GraphicsPath ThumbShape
    {
      get { return _thumbShape; }
      set
      {
        // Compared by reference, so assigning a different GraphicsPath instance always counts as a
        // change. OnThumbShapeChanged then recomputes ThumbSize from the path's bounds.
        if (_thumbShape != value)
        {
          _thumbShape = value;
          this.OnThumbShapeChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the size of the thumb.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(11)]
    public virtual int ThumbSize
    {
      get { return _thumbSize; }
      set
      {
        if (_thumbSize != value)
        {
          // OnThumbSizeChanged only repaints. The thumb rectangle takes the new size the next time
          // PositionThumb runs.
          _thumbSize = value;
          this.OnThumbSizeChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets a numeric value representing the current position of the thumb.
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(0)]
    public virtual int Value
    {
      get { return _value; }
      set
      {
        // The setter rejects anything outside Minimum..Maximum with an exception. Callers that
        // want clamping use SetValue or Increment instead.
        if (value < this.Minimum)
        {
          throw new System.ArgumentOutOfRangeException("value", value, "Value must be greater than or equal to Minimum");
        }
        else if (value > this.Maximum)
        {
          throw new System.ArgumentOutOfRangeException("value", value, "Value must be less than or equal to Maximum");
        }
        else if (this.Value != value)
        {
          _value = value;
          this.OnValueChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// The setter does not repaint; the code that changes it calls Invalidate itself.
    /// </summary>
    protected bool IsThumbHot
    {
      get { return _isThumbHot; }
      set { _isThumbHot = value; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Adds a signed step and clamps through SetValue. For example, Value 98 with step 5 and
    /// Maximum 100 gives 100.
    /// </summary>
    public void Increment(int increment)
    {
      this.SetValue(this.Value + increment);
    }

    public void SetValue(int value)
    {
      // Raises to Minimum, then lowers to Maximum. Since Minimum never exceeds Maximum, the result
      // is always in range and the Value setter cannot throw here. With a range of 0..100, -3
      // gives 0 and 150 gives 100.
      this.Value = System.Math.Min(System.Math.Max(value, this.Minimum), this.Maximum);
    }

    /// <summary>
    /// Returns either the caller's ThumbShape itself or a new path built from the thumb rectangle.
    /// DrawThumb disposes the result only in the second case.
    /// </summary>
    protected virtual GraphicsPath CreateThumbPath()
    {
      GraphicsPath path;

      if (this.ThumbShape == null)
      {
        Size roundRectSize = this.ThumbRoundRectSize;

        // Both corner dimensions must be positive to get rounded corners. A size such as 8,0 falls
        // back to a plain rectangle.
        if (roundRectSize.Width > 0 && roundRectSize.Height > 0)
        {
          path = this.RoundedRect(_thumbRectangle, _thumbRoundRectSize);
        }
        else
        {
          path = new GraphicsPath();
          path.AddRectangle(_thumbRectangle);
        }
      }
      else
      {
        path = this.ThumbShape;
      }

      return path;
    }

    protected override void Dispose(bool disposing)
    {
      // The tooltip is disposed only on an explicit Dispose, not from a finalizer, and the field
      // is cleared afterwards.
      base.Dispose(disposing);

      if (disposing && _thumbToolTip != null)
      {
        _thumbToolTip.Dispose();
        _thumbToolTip = null;
      }
    }

    /// <summary>
    /// Fills the track, then outlines the same rectangle with the bar border colour.
    /// </summary>
    protected virtual void DrawBar(PaintEventArgs e)
    {
      Brush brush = new SolidBrush(this.BarColor);
      try
      {
        e.Graphics.FillRectangle(brush, _barRectangle);
      }
      finally
      {
        if (brush != null)
          ((System.IDisposable)(brush)).Dispose();
      }
      {
        Pen penBorder = new Pen(this.BarBorderColor);
        try
        {
          e.Graphics.DrawRectangle(penBorder, _barRectangle);
        }
        finally
        {
          if (penBorder != null)
            ((System.IDisposable)(penBorder)).Dispose();
        }
      }
    }

    /// <summary>
    /// Paints the elapsed portion over the bar DrawBar already filled, then redraws the bar's full
    /// outline so the fill does not cover it. By default ElapsedBarColor equals BarColor, so no
    /// difference shows until one of them is changed.
    /// </summary>
    protected virtual void DrawElapsedBar(PaintEventArgs e)
    {
      Brush brush = new SolidBrush(this.ElapsedBarColor);

      try
      {
        e.Graphics.FillRectangle(brush, _elapsedBarRectangle);
      }
      finally
      {
        if (brush != null)
          ((System.IDisposable)(brush)).Dispose();
      }

      Pen penBorder = new Pen(this.BarBorderColor);
      try
      {
        e.Graphics.DrawRectangle(penBorder, _barRectangle);
      }
      finally
      {
        if (penBorder != null)
          ((System.IDisposable)(penBorder)).Dispose();
      }
    }

    /// <summary>
    /// ShowFocusCues follows the system setting for focus cues, so a focused slider may still draw
    /// no rectangle.
    /// </summary>
    protected virtual void DrawFocus(PaintEventArgs e)
    {
      if (this.Focused && this.ShowFocusCues)
      {
        ControlPaint.DrawFocusRectangle(e.Graphics, this.ClientRectangle);
      }
    }

    protected virtual void DrawThumb(PaintEventArgs e)
    {
      Color foreColor;
      Color backColor;
      Graphics g = e.Graphics;
      Rectangle thumbRect;

      // The Graphics object is shared with the rest of OnPaint, so antialiasing stays on for
      // DrawFocus too.
      g.SmoothingMode = SmoothingMode.AntiAlias;

      // The thumb is highlighted when it is focused, dragged (Capture) or hovered. Its border then
      // uses the Highlight colour instead of ThumbBorderColor.
      if (this.Focused || this.Capture || this.IsThumbHot)
      {
        backColor = this.ThumbColor.BlendWith(SystemColors.Highlight, 235);
        foreColor = SystemColors.Highlight;
      }
      else
      {
        foreColor = this.ThumbBorderColor;
        backColor = this.ThumbColor;
      }

      thumbRect = _thumbRectangle;

      // create path based on custom shape or default
      GraphicsPath path = this.CreateThumbPath();

      // move it to the current thumb position
      if (this.ThumbShape != null)
      {
        // A custom path is kept in its own coordinates and transformed in place. The offset is
        // computed from its current bounds each time, so repeated paints do not accumulate. For
        // example, bounds left 40 and thumb left 25 give a shift of -15.
        using (Matrix translate = new Matrix())
        {
          translate.Translate(thumbRect.Left - path.GetBounds().Left, thumbRect.Top - path.GetBounds().Top);
          path.Transform(translate);
        }
      }

      // and draw
      using (Brush brush = new SolidBrush(backColor))
      {
        e.Graphics.FillPath(brush, path);
      }

      using (Pen pen = new Pen(foreColor))
      {
        e.Graphics.DrawPath(pen, path);
      }

      // Only a path built by CreateThumbPath is disposed. A custom shape stays owned by the
      // ThumbShape property.
      if (this.ThumbShape == null) path.Dispose();
    }

    protected override bool IsInputKey(Keys keyData)
    {
      // Reporting arrow keys as input keys keeps the form from using them for focus navigation, so
      // they reach OnKeyDown.
      return (keyData & Keys.Right) == Keys.Right || (keyData & Keys.Left) == Keys.Left || (keyData & Keys.Up) == Keys.Up || (keyData & Keys.Down) == Keys.Down ? true : base.IsInputKey(keyData);
    }

    protected virtual void OnBarBorderColorChanged(System.EventArgs e)
    {
      // A colour change needs only a repaint; the geometry is unchanged.
      this.Invalidate();

      // The lookup returns null when no handler is subscribed.
      EventHandler handler = (EventHandler)this.Events[EventBarBorderColorChanged];
      if (handler == null) return;
      handler(this, e);
    }

    protected virtual void OnBarColorChanged(System.EventArgs e)
    {
      this.Invalidate();

      EventHandler handler = (EventHandler)this.Events[EventBarColorChanged];
      if (handler == null) return;
      handler(this, e);
    }

    protected virtual void OnElapsedBarColorChanged(System.EventArgs e)
    {
      this.Invalidate();

      EventHandler handler = (EventHandler)this.Events[EventElapsedBarColorChanged];
      if (handler == null) return;
      handler(this, e);
    }

    protected override void OnEnabledChanged(System.EventArgs e)
    {
      base.OnEnabledChanged(e);

      this.Invalidate();
    }

    protected override void OnGotFocus(System.EventArgs e)
    {
      // The thumb highlight and the focus rectangle both depend on focus, so gaining or losing it
      // forces a repaint.
      base.OnGotFocus(e);

      this.Invalidate();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      switch (e.KeyCode)
      {
        // Left/Down subtract and Up/Right add. Shift switches from SmallChange to LargeChange.
        // Every case goes through Increment, so the value is clamped rather than rejected.
        case Keys.Left:
        case Keys.Down:
          this.Increment(e.Shift ? -this.LargeChange : -this.SmallChange);
          break;

        case Keys.Up:
        case Keys.Right:
          this.Increment(e.Shift ? this.LargeChange : this.SmallChange);
          break;

        // Home and End assign a bound directly; it is always in range, so the setter never throws
        // here.
        case Keys.Home:
          this.Value = this.Minimum;
          break;

        case Keys.End:
          this.Value = this.Maximum;
          break;

        // PageDown adds LargeChange and PageUp subtracts it.
        case Keys.PageDown:
          this.Increment(this.LargeChange);
          break;

        case Keys.PageUp:
          this.Increment(-this.LargeChange);
          break;
      }
    }

    /// <summary>
    /// The step size does not affect drawing, so there is no repaint.
    /// </summary>
    protected virtual void OnLargeChangeChanged(System.EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[EventLargeChangeChanged];
      if (handler == null) return;
      handler(this, e);
    }

    protected override void OnLostFocus(System.EventArgs e)
    {
      base.OnLostFocus(e);

      this.Invalidate();
    }

    protected virtual void OnMaximumChanged(System.EventArgs e)
    {
      // When Value is clamped, ValueChanged fires (and repositions the thumb) before
      // MaximumChanged is raised.
      if (this.Value > this.Maximum)
      {
        this.Value = this.Maximum;
      }

      this.PositionThumb();

      EventHandler handler = (EventHandler)this.Events[EventMaximumChanged];
      if (handler == null) return;
      handler(this, e);
    }

    protected virtual void OnMinimumChanged(System.EventArgs e)
    {
      if (this.Value < this.Minimum)
      {
        this.Value = this.Minimum;
      }

      this.PositionThumb();

      EventHandler handler = (EventHandler)this.Events[EventMinimumChanged];
      if (handler == null) return;
      handler(this, e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      // Any mouse button focuses the control, but only the left button goes on to move the value.
      if (!this.Focused)
      {
        this.Focus();
      }

      if (e.Button == MouseButtons.Left)
      {
        // Capture keeps mouse messages coming while dragging outside the control. It also acts as
        // the "dragging" flag read by ProcessMouseEvent, DrawThumb, OnValueChanged and
        // OnMouseLeave.
        this.Capture = true;
      }
      else
      {
        return;
      }

      // Processing the press at once makes a click jump the thumb to the pointer.
      this.ProcessMouseEvent(e);
    }

    protected override void OnMouseLeave(System.EventArgs e)
    {
      base.OnMouseLeave(e);

      // During a drag the tooltip stays visible even after the pointer leaves the control.
      if (!this.Capture)
      {
        this.HideThumbToolTip();
      }

      if (this.IsThumbHot == true)
      {
        this.IsThumbHot = false;
        this.Invalidate();
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      this.ProcessMouseEvent(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      // Ending capture ends the drag. DismissThumbToolTip only hides the popup, whereas
      // HideThumbToolTip clears its text.
      this.Capture = false;
      this.DismissThumbToolTip();
      this.Invalidate();
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
      base.OnMouseWheel(e);

      int delta;

      ((HandledMouseEventArgs)e).Handled = true;

      // Integer arithmetic, evaluated left to right: notches × range ÷ LargeChange. With one notch
      // (Delta 120), a range of 0..100 and LargeChange 5: 120/120=1, ×100=100, /5=20, so Value
      // moves by +20. A partial notch of Delta 60 gives 0 and does not move.
      delta = e.Delta / SystemInformation.MouseWheelScrollDelta * (this.Maximum - this.Minimum) / this.LargeChange;
      this.Increment(delta);
    }

    protected virtual void OnOrientationChanged(System.EventArgs e)
    {
      int width;

      // Swapping the dimensions turns, say, a 200×20 horizontal control into a 20×200 vertical
      // one.
      width = this.Width;

      this.Width = this.Height;

      this.Height = width;

      // The resize already repositions the thumb. This explicit call covers a square control,
      // where the swap changes no size and no resize happens.
      this.PositionThumb();

      EventHandler handler = (EventHandler)this.Events[EventOrientationChanged];
      if (handler == null) return;
      handler(this, e);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // Paint handlers run first, and the slider is then drawn over whatever they painted.
      base.OnPaint(e);

      // The layers go back to front: background, whole bar, elapsed portion, thumb, then focus
      // rectangle. Each step overlays the previous one.
      this.OnPaintBackground(e);
      this.DrawBar(e);
      this.DrawElapsedBar(e);
      this.DrawThumb(e);
      this.DrawFocus(e);
    }

    protected override void OnResize(System.EventArgs e)
    {
      base.OnResize(e);

      this.PositionThumb();
    }

    protected virtual void OnSmallChangeChanged(System.EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[EventSmallChangeChanged];
      if (handler == null) return;
      handler(this, e);
    }

    protected virtual void OnThumbBorderColorChanged(System.EventArgs e)
    {
      this.Invalidate();

      EventHandler handler = (EventHandler)this.Events[EventThumbBorderColorChanged];
      if (handler == null) return;
      handler(this, e);
    }

    protected virtual void OnThumbColorChanged(System.EventArgs e)
    {
      this.Invalidate();

      EventHandler handler = (EventHandler)this.Events[EventThumbColorChanged];
      if (handler == null) return;
      handler(this, e);
    }

    protected virtual void OnThumbRoundRectSizeChanged(System.EventArgs e)
    {
      this.Invalidate();

      EventHandler handler = (EventHandler)this.Events[EventThumbRoundRectSizeChanged];
      if (handler == null) return;
      handler(this, e);
    }

    protected virtual void OnThumbShapeChanged(System.EventArgs e)
    {
      // PositionThumb recomputes ThumbSize from the new shape's bounds, which can raise
      // ThumbSizeChanged before ThumbShapeChanged.
      this.PositionThumb();

      EventHandler handler = (EventHandler)this.Events[EventThumbShapeChanged];
      if (handler == null) return;
      handler(this, e);
    }

    protected virtual void OnThumbSizeChanged(System.EventArgs e)
    {
      this.Invalidate();

      EventHandler handler = (EventHandler)this.Events[EventThumbSizeChanged];
      if (handler == null) return;
      handler(this, e);
    }

    protected virtual void OnValueChanged(System.EventArgs e)
    {
      // The thumb is moved first. The tooltip then updates to the new number only while the thumb
      // is hovered or being dragged.
      this.PositionThumb();

      if (this.IsThumbHot || this.Capture)
      {
        this.ShowThumbToolTip();
      }

      EventHandler handler = (EventHandler)this.Events[EventValueChanged];
      if (handler == null) return;
      handler(this, e);
    }

    protected virtual void ProcessMouseEvent(MouseEventArgs e)
    {
      // Hit-tests against the rectangle from the last PositionThumb call.
      bool containsPoint = _thumbRectangle.Contains(e.Location);

      // Acts only when the hover state flips. Entering shows the tooltip; leaving hides it unless
      // a drag is in progress.
      if (containsPoint != this.IsThumbHot)
      {
        if (containsPoint)
        {
          this.ShowThumbToolTip();
        }
        else if (!this.Capture)
        {
          this.HideThumbToolTip();
        }

        this.IsThumbHot = containsPoint;
        this.Invalidate();
      }

      if (this.Capture && e.Button == MouseButtons.Left)
      {
        Point point;
        int coord;
        int halfSize;
        float unitsPerPixel;

        point = e.Location;

        coord = this.Orientation == Orientation.Horizontal ? point.X : point.Y;
        // Subtracting half the thumb size makes the thumb's centre, not its edge, follow the
        // pointer. The divisor is the track length minus the thumb. For example, width 211 and
        // ThumbSize 11 give halfSize 5 and a 201-pixel track; with range 0..100 that is about
        // 0.4975 units per pixel. Pointer X 105 gives coord 100, 49.75 units, Value 50.
        halfSize = this.ThumbSize >> 1;

        coord = coord - halfSize;
        unitsPerPixel = (float)(this.Maximum - this.Minimum) / ((this.Orientation == Orientation.Horizontal ? this.ClientSize.Width : this.ClientSize.Height) - 2 * halfSize);

        // Convert.ToInt32 rounds the float to the nearest integer, with ties going to even,
        // instead of truncating. SetValue then clamps, so dragging past either end pins the value
        // to that bound.
        this.SetValue(System.Convert.ToInt32((coord * unitsPerPixel) + this.Minimum));
      }
    }

    /// <summary>
    /// Rebuilds all three rectangles from the current state and repaints. It is called after
    /// changes to value, range, orientation, shape and size.
    /// </summary>
    private void PositionThumb()
    {
      Rectangle rect = this.ClientRectangle;
      GraphicsPath path;
      int thumbPosition;

      path = this.ThumbShape;
      if (path != null)
      {
        RectangleF bounds = path.GetBounds();
        // Assigned through the ThumbSize property, so ThumbSizeChanged is raised when it differs.
        // A shape 15.4 wide rounds to 15, giving ThumbSize 16.
        this.ThumbSize = System.Convert.ToInt32(this.Orientation == Orientation.Horizontal ? bounds.Width : bounds.Height) + 1;
      }

      if (this.Orientation == Orientation.Horizontal)
      {
        // Multiplying before dividing keeps integer precision. For example, Value 50 in 0..100
        // with width 211 and ThumbSize 11 gives 50×200/100 = 100. An empty range skips the
        // division and uses 0.
        thumbPosition = this.Maximum > this.Minimum ? ((this.Value - this.Minimum) * (rect.Width - this.ThumbSize)) / (this.Maximum - this.Minimum) : 0;
        _thumbRectangle = new Rectangle(thumbPosition, 1, this.ThumbSize - 1, rect.Height - 3);
      }
      else
      {
        thumbPosition = this.Maximum > this.Minimum ? ((this.Value - this.Minimum) * (rect.Height - this.ThumbSize)) / (this.Maximum - this.Minimum) : 0;
        _thumbRectangle = new Rectangle(1, thumbPosition, rect.Width - 3, this.ThumbSize - 1);
      }

      _barRectangle = rect;

      if (this.Orientation == Orientation.Horizontal)
      {
        // Negative inflation shrinks the rectangle on both sides. A 200×30 client area becomes (1,
        // 10, 198, 10), a bar one third as tall, centred.
        _barRectangle.Inflate(-1, -_barRectangle.Height / 3);

        _elapsedBarRectangle = _barRectangle;
        // With thumb left 100 and size 11 the width is 105, so the elapsed fill runs from x 1 to
        // 106, just past the thumb centre at 105.
        _elapsedBarRectangle.Width = _thumbRectangle.Left + (this.ThumbSize / 2);
      }
      else
      {
        _barRectangle.Inflate(-_barRectangle.Width / 3, -1);

        _elapsedBarRectangle = _barRectangle;
        // In vertical orientation Minimum sits at the top, so the elapsed part fills downward from
        // the top to the thumb.
        _elapsedBarRectangle.Height = _thumbRectangle.Top + (this.ThumbSize / 2);
      }

      this.Invalidate();
    }

    private void HideThumbToolTip()
    {
      // Does nothing if the tooltip was never created. Clearing the text removes the tip for the
      // control.
      if (_thumbToolTip == null) return;
      _thumbToolTip.SetToolTip(this, null);
    }

    private void DismissThumbToolTip()
    {
      // Hides the popup without clearing its text.
      if (_thumbToolTip == null) return;
      _thumbToolTip.Hide(this);
    }

    /// <summary>
    /// Traces the outline clockwise from the top edge, with a quarter arc in each corner: top-right
    /// starting at 270°, bottom-right at 0°, bottom-left at 90° and top-left at 180°. GraphicsPath
    /// joins each segment to the next, and the last arc ends where the first line starts.
    /// </summary>
    private GraphicsPath RoundedRect(Rectangle bounds, Size corners)
    {
      GraphicsPath path = new GraphicsPath();

      path.AddLine(bounds.Left + corners.Width / 2, bounds.Top, bounds.Right - corners.Width / 2, bounds.Top);
      path.AddArc(bounds.Right - corners.Width, bounds.Top, corners.Width, corners.Height, 270F, 90F);
      path.AddLine(bounds.Right, bounds.Top + corners.Height / 2, bounds.Right, bounds.Bottom - corners.Width / 2);
      path.AddArc(bounds.Right - corners.Width, bounds.Bottom - corners.Height, corners.Width, corners.Height, 0F, 90F);
      path.AddLine(bounds.Right - corners.Width / 2, bounds.Bottom, bounds.Left + corners.Width / 2, bounds.Bottom);
      path.AddArc(bounds.Left, bounds.Bottom - corners.Height, corners.Width, corners.Height, 90F, 90F);
      path.AddLine(bounds.Left, bounds.Bottom - corners.Height / 2, bounds.Left, bounds.Top + corners.Height / 2);
      path.AddArc(bounds.Left, bounds.Top, corners.Width, corners.Height, 180F, 90F);

      return path;
    }

    private void ShowThumbToolTip()
    {
      string value = this.Value.ToString();

      if (_thumbToolTip == null)
      {
        // Created on first hover or drag, and kept until the control is disposed.
        _thumbToolTip = new ToolTip();
      }

      // Setting and showing only when the text differs keeps repeated mouse moves at the same
      // value from re-showing the popup.
      if (!string.Equals(_thumbToolTip.GetToolTip(this), value))
      {
        _thumbToolTip.SetToolTip(this, value);
        _thumbToolTip.Show(value, this);
      }
    }

    #endregion Methods
  }
}
