/*
 * Paints a separator centred across the control's width or height. Each property setter only
 * stores its value and invalidates, and OnPaint reads all three fields on every paint, so the
 * properties can be set in any order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms.Design;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A separator line, etched (a dark and a light line) or, with FlatStyle.System, one line in
  /// LineColor. Same purpose as the import/export wizard's SeparatorControl.
  /// </summary>
  [Designer(typeof(LineDesigner))]
  public class Line : Control
  {
    #region Fields

    /// <summary>
    /// Only FlatStyle.System draws the single LineColor line; every other value gives the etched
    /// pair and ignores LineColor.
    /// </summary>
    private FlatStyle _flatStyle = FlatStyle.Standard;

    private Color _lineColor = SystemColors.ControlDark;

    private LineOrientation _orientation;

    #endregion Fields

    #region Constructors

    public Line()
    {
      // ResizeRedraw with user painting repaints the whole control on each size change, which
      // keeps the line centred.
      this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
      this.SetStyle(ControlStyles.Selectable, false);
      this.TabStop = false;
    }

    #endregion Constructors

    #region Properties

    [DefaultValue(typeof(FlatStyle), "Standard")]
    public FlatStyle FlatStyle
    {
      get { return _flatStyle; }
      set
      {
        _flatStyle = value;
        this.Invalidate();
      }
    }

    [DefaultValue(typeof(Color), "ControlDark")]
    public Color LineColor
    {
      get { return _lineColor; }
      set
      {
        _lineColor = value;
        this.Invalidate();
      }
    }

    [DefaultValue(typeof(LineOrientation), "Horizontal")]
    public LineOrientation Orientation
    {
      get { return _orientation; }
      set
      {
        _orientation = value;
        this.Invalidate();
      }
    }

    /// <summary>
    /// Two pixels tall fits the etched pair exactly: Height 2 gives y1 = 2 / 2 - 1 = 0 for the dark
    /// line and y = 1 for the light one.
    /// </summary>
    protected override Size DefaultSize
    {
      get { return new Size(100, 2); }
    }

    #endregion Properties

    #region Methods

    protected override void OnPaint(PaintEventArgs e)
    {
      bool horizontal;
      int x1;
      int y1;
      int x2;
      int y2;

      horizontal = _orientation == LineOrientation.Horizontal;
      // Starting one pixel before the centre puts the light line on the centre; with a width of 1,
      // x1 is -1, so only the light line shows.
      x1 = horizontal ? 0 : this.Width / 2 - 1;
      y1 = horizontal ? this.Height / 2 - 1 : 0;
      x2 = horizontal ? this.Width : x1;
      y2 = horizontal ? y1 : this.Height;

      base.OnPaint(e);

      if (_flatStyle == FlatStyle.System)
      {
        using (Pen pen = new Pen(_lineColor))
        {
          e.Graphics.DrawLine(pen, x1, y1, x2, y2);
        }
      }
      else
      {
        e.Graphics.DrawLine(SystemPens.ControlDark, x1, y1, x2, y2);
        e.Graphics.DrawLine(SystemPens.ControlLightLight, horizontal ? x1 : x1 + 1, horizontal ? y1 + 1 : y1, horizontal ? x2 : x2 + 1, horizontal ? y2 + 1 : y2);
      }
    }

    /// <summary>
    /// SystemPens follow the current theme, so the etched colours need a repaint after a system
    /// colour change.
    /// </summary>
    protected override void OnSystemColorsChanged(EventArgs e)
    {
      base.OnSystemColorsChanged(e);

      this.Invalidate();
    }

    #endregion Methods
  }
}
