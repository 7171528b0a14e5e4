/*
 * Holds a colour in HSL form with alpha and converts it back to RGB. The Color constructor takes
 * hue in degrees and saturation and lightness from System.Drawing's HSL getters. ToRgbColor
 * normalises the hue, clamps the other values and computes each channel with ToByte from the
 * shared p and q values.
 */
using System;
using System.Drawing;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A colour as alpha (0-255), hue (0-359), saturation and lightness (0-1).
  /// </summary>
  public struct HslColor
  {
    #region Constructors

    public HslColor(Color color)
      : this(color.A, color.GetHue(), color.GetSaturation(), color.GetBrightness())
    {
    }

    public HslColor(HslColor color)
      : this(color.A, color.H, color.S, color.L)
    {
    }

    public HslColor(double h, double s, double l)
      : this(255, h, s, l)
    {
    }

    public HslColor(int a, double h, double s, double l)
    {
      this.A = a;
      this.H = h;
      this.S = s;
      this.L = l;
    }

    #endregion

    #region Properties

    public int A { get; set; }

    public double H { get; set; }

    public double L { get; set; }

    public double S { get; set; }

    #endregion

    #region Methods

    public Color ToRgbColor()
    {
      double h;
      double s;
      double l;
      double q;
      double p;

      // Wraps any hue, negative ones included, into 0 to 1. For example, -30 gives (-30 + 360) %
      // 360 = 330, then 330 / 360 ≈ 0.917.
      h = ((this.H % 360) + 360) % 360 / 360;
      s = Math.Max(0, Math.Min(1, this.S));
      l = Math.Max(0, Math.Min(1, this.L));
      q = l < 0.5 ? l * (1 + s) : l + s - (l * s);
      p = (2 * l) - q;

      // Red, green and blue sample the hue a third apart. For H 0, S 1, L 0.5, q is 1 and p is 0,
      // so red t = 1/3 gives q, green t = 0 gives p, and blue wraps to 2/3 and gives p: 255, 0, 0.
      return Color.FromArgb(Math.Max(0, Math.Min(255, this.A)), ToByte(p, q, h + (1.0 / 3)), ToByte(p, q, h), ToByte(p, q, h - (1.0 / 3)));
    }

    private static int ToByte(double p, double q, double t)
    {
      double value;

      t = t < 0 ? t + 1 : t > 1 ? t - 1 : t;

      if (t < 1.0 / 6)
      {
        value = p + ((q - p) * 6 * t);
      }
      else if (t < 0.5)
      {
        value = q;
      }
      else if (t < 2.0 / 3)
      {
        value = p + ((q - p) * ((2.0 / 3) - t) * 6);
      }
      else
      {
        value = p;
      }

      return (int)Math.Round(value * 255);
    }

    #endregion
  }
}
