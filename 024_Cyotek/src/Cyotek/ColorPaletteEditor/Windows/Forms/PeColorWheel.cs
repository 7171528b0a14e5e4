using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  /// <summary>
  /// Colour wheel of the palette editor: it can also show centre lines, a ring at the selected
  /// saturation, an arrow at the selected hue and markers for secondary colours (a scheme).
  /// </summary>
  public class PeColorWheel : ColorWheel
  {
    #region Fields

    private HslColor[] _secondaryColors;

    private int _secondarySelectionSize = 6;

    private bool _showAngleArrow;

    private bool _showCenterLines;

    private bool _showSaturationRing;

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public HslColor[] SecondaryColors
    {
      get { return _secondaryColors; }
      set
      {
        _secondaryColors = value;
        this.Invalidate();
      }
    }

    [Category("Appearance")]
    [DefaultValue(6)]
    public int SecondarySelectionSize
    {
      get { return _secondarySelectionSize; }
      set
      {
        _secondarySelectionSize = value;
        this.Invalidate();
      }
    }

    [Category("Appearance")]
    [DefaultValue(false)]
    public bool ShowAngleArrow
    {
      get { return _showAngleArrow; }
      set
      {
        _showAngleArrow = value;
        this.Invalidate();
      }
    }

    [Category("Appearance")]
    [DefaultValue(false)]
    public bool ShowCenterLines
    {
      get { return _showCenterLines; }
      set
      {
        _showCenterLines = value;
        this.Invalidate();
      }
    }

    [Category("Appearance")]
    [DefaultValue(false)]
    public bool ShowSaturationRing
    {
      get { return _showSaturationRing; }
      set
      {
        _showSaturationRing = value;
        this.Invalidate();
      }
    }

    #endregion

    #region Methods

    protected override void OnPaint(PaintEventArgs e)
    {
      PointF center;
      float radius;

      base.OnPaint(e);

      center = this.Center;
      radius = this.Radius;

      using (Pen pen = new Pen(Color.FromArgb(128, Color.Black)))
      {
        if (_showCenterLines)
        {
          e.Graphics.DrawLine(pen, center.X - radius, center.Y, center.X + radius, center.Y);
          e.Graphics.DrawLine(pen, center.X, center.Y - radius, center.X, center.Y + radius);
        }

        if (_showSaturationRing)
        {
          float ring;

          ring = (float)Math.Max(0, Math.Min(1, this.HslColor.S)) * radius;
          e.Graphics.DrawEllipse(pen, center.X - ring, center.Y - ring, ring * 2, ring * 2);
        }

        if (_showAngleArrow)
        {
          pen.CustomEndCap = new AdjustableArrowCap(3, 3);
          e.Graphics.DrawLine(pen, center, this.GetColorLocation(new HslColor(255, this.HslColor.H, 1, 0.5)));
        }
      }

      if (_secondaryColors != null)
      {
        foreach (HslColor color in _secondaryColors)
        {
          this.DrawMarker(e.Graphics, color, _secondarySelectionSize);
        }
      }
    }

    #endregion
  }
}
