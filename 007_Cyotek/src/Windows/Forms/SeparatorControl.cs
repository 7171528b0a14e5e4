using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Represents a line drawn across a form, display a separation between controls.
  /// </summary>
  internal class SeparatorControl
#pragma warning disable S3881 // "IDisposable" should be implemented correctly
    : Control
#pragma warning restore S3881 // "IDisposable" should be implemented correctly
  {
    #region Static Fields

    private static readonly object _flatStyleChangedEvent;

    private static readonly object _lineColorChangedEvent;

    private static readonly object _orientationChangedEvent;

    #endregion Static Fields

    #region Private Member Declarations

    private FlatStyle _flatStyle = FlatStyle.Standard;

    private Color _lineColor;

    private Orientation _orientation;

    #endregion

    #region Public Methods

    /// <summary>
    /// Raises the <see cref="Control.Paint"/> event.
    /// </summary>
    /// <param name="e">A <see cref="PaintEventArgs"/> containing the event data.</param>
    protected override void OnPaint(PaintEventArgs e)
    {
      int x1;
      int x2;
      int y1;
      int y2;
      int ox;
      int oy;

      // The line sits at half the size minus one, with a second line one pixel further on. For a
      // 2-pixel high control this gives y = 0 and y = 1.
      if (this.Orientation == Orientation.Horizontal)
      {
        x1 = 0;
        y1 = this.Height / 2 - 1;
        x2 = this.Width;
        y2 = y1;

        ox = 0;
        oy = 1;
      }
      else
      {
        x1 = this.Width / 2 - 1;
        y1 = 0;
        x2 = x1;
        y2 = this.Height;

        ox = 1;
        oy = 0;
      }

      // In FlatStyle.System mode, a single line is drawn in LineColor. Every other style draws the
      // two-tone system line and ignores LineColor.
      if (this.FlatStyle == FlatStyle.System)
      {
        using (Pen pen = new Pen(this.LineColor))
        {
          e.Graphics.DrawLine(pen, x1, y1, x2, y2);
        }
      }
      else
      {
        e.Graphics.DrawLine(SystemPens.ControlDark, x1, y1, x2, y2);
        // The light line is offset one pixel across the line, below a horizontal line or to the
        // right of a vertical one, so the pair looks etched.
        e.Graphics.DrawLine(SystemPens.ControlLightLight, x1 + ox, y1 + oy, x2 + ox, y2 + oy);
      }
    }

    /// <summary>
    /// Notifies a control that display system colors have changed.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    protected override void OnSystemColorsChanged(EventArgs e)
    {
      base.OnSystemColorsChanged(e);
      // Standard mode draws with system pens, so a change in system colours needs a repaint.
      this.Invalidate();
    }

    #endregion

    #region Instance Constructors/Destructors

#pragma warning disable S1699 // Constructors should only call non-overridable methods
    /// <summary>
    /// Initializes a new instance of the <see cref="SeparatorControl" /> class.
    /// </summary>
    public SeparatorControl()
    {
      // ResizeRedraw is set because the line position depends on the size. Selectable is turned
      // off so the control never takes focus.
      this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
      this.TabStop = false;
      this.TabIndex = 0;
      // Set through the property so the changed event is raised and the default matches its
      // DefaultValue attribute.
      this.LineColor = SystemColors.ControlDark;
      this.SetStyle(ControlStyles.Selectable, false);
    }
#pragma warning restore S1699 // Constructors should only call non-overridable methods

    #endregion Instance Constructors/Destructors

    #region Instance Events

    /// <summary>
    /// Occurs when the value of the <see cref="SeparatorControl.FlatStyle" /> property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler FlatStyleChanged
    {
      add { this.Events.AddHandler(_flatStyleChangedEvent, value); }
      remove { this.Events.RemoveHandler(_flatStyleChangedEvent, value); }
    }

    /// <summary>
    /// Occurs when the value of the <see cref="SeparatorControl.LineColor" /> property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler LineColorChanged
    {
      add { this.Events.AddHandler(_lineColorChangedEvent, value); }
      remove { this.Events.RemoveHandler(_lineColorChangedEvent, value); }
    }

    /// <summary>
    /// Occurs when the value of the <see cref="SeparatorControl.Orientation" /> property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler OrientationChanged
    {
      add { this.Events.AddHandler(_orientationChangedEvent, value); }
      remove { this.Events.RemoveHandler(_orientationChangedEvent, value); }
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets or sets the line border style for the <see cref="SeparatorControl" /> control.
    /// </summary>
    /// <value>
    /// One of the <see cref="FlatStyle" /> values. The default is
    /// <see cref="FlatStyle.Standard" />.
    /// </value>
    [Category("Appearance")]
    [DefaultValue(typeof(FlatStyle), "Standard")]
    public FlatStyle FlatStyle
    {
      get { return _flatStyle; }
      set
      {
        if (_flatStyle != value)
        {
          _flatStyle = value;
          this.OnFlatStyleChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the line color when the value of the <see cref="SeparatorControl.FlatStyle" /> property is <see
    /// cref="FlatStyle.System" />.
    /// </summary>
    /// <value>
    /// A <see cref="Color" /> that represents the line color. The default is <see
    /// cref="SystemColors.ControlDark" />.
    /// </value>
    [Category("Appearance")]
    [DefaultValue(typeof(Color), "ControlDark")]
    public Color LineColor
    {
      get { return _lineColor; }
      set
      {
        // Assigning an equal colour raises no event and does not repaint.
        if (this.LineColor != value)
        {
          _lineColor = value;
          this.OnLineColorChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the orientation of the <see cref="SeparatorControl" /> control.
    /// </summary>
    /// <value>
    /// One of the <see cref="Orientation" /> values. The default is <see
    /// cref="Orientation.Horizontal" />.
    /// </value>
    [Category("Appearance")]
    [DefaultValue(typeof(Orientation), "Horizontal")]
    public Orientation Orientation
    {
      get { return _orientation; }
      set
      {
        if (_orientation != value)
        {
          _orientation = value;
          this.OnOrientationChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the tab order of the control.
    /// </summary>
    [Browsable(false)]
    [DefaultValue(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int TabPosition
    {
      get { return base.TabIndex; }
      set { base.TabIndex = value; }
    }

    /// <summary>
    /// Gets or sets whether the control can receive focus using the TAB key.
    /// </summary>
    [Browsable(false)]
    [DefaultValue(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool TabStopEnabled
    {
      get { return base.TabStop; }
      set { base.TabStop = value; }
    }

    /// <summary>
    /// Gets the default size of the control.
    /// </summary>
    /// <value>The default <see cref="Size" /> of the control.</value>
    protected override Size DefaultSize
    {
      // A height of 2 leaves room for both lines of the etched horizontal style.
      get { return new Size(100, 2); }
    }

    #endregion Instance Properties

    #region Instance Methods

    /// <summary>
    /// Raises the <see cref="FlatStyleChanged" /> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
    [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
    protected virtual void OnFlatStyleChanged(EventArgs e)
    {
      // Repaints before raising the event, so handlers see the control already marked for repaint.
      this.Invalidate();

      EventHandler handler = (EventHandler)this.Events[_flatStyleChangedEvent];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="LineColorChanged" /> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
    [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
    protected virtual void OnLineColorChanged(EventArgs e)
    {
      this.Invalidate();

      EventHandler handler = (EventHandler)this.Events[_lineColorChangedEvent];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="OrientationChanged" /> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
    [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
    protected virtual void OnOrientationChanged(EventArgs e)
    {
      this.Invalidate();

      EventHandler handler = (EventHandler)this.Events[_orientationChangedEvent];

      handler?.Invoke(this, e);
    }

    #endregion Instance Methods

    #region Static Constructors/Destructors

    /// <summary>
    /// Each object is a unique key into the Events list, one per event.
    /// </summary>
    static SeparatorControl()
    {
      _flatStyleChangedEvent = new object();
      _lineColorChangedEvent = new object();
      _orientationChangedEvent = new object();
    }

    #endregion Static Constructors/Destructors

  }
}
