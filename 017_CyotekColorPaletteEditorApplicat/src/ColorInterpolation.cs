/*
 * Blends one colour toward another by linear interpolation, either per RGB channel or per HSL
 * component, keeping the starting colour's alpha and returning an HslColor.
 */
using System;
using System.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices
{
  internal static class ColorInterpolation
  {
    #region Static Methods

    public static HslColor InterpolateToHsl(this Color color, Color desired, double amount)
    {
      int r;
      int g;
      int b;

      // For example, R 100 toward 200 at amount 0.25 gives 125; Convert.ToInt32 rounds to nearest,
      // with halves going to even.
      r = Convert.ToInt32(((desired.R - color.R) * amount) + color.R);
      g = Convert.ToInt32(((desired.G - color.G) * amount) + color.G);
      b = Convert.ToInt32(((desired.B - color.B) * amount) + color.B);

      return new HslColor(Color.FromArgb(color.A, r, g, b));
    }

    public static HslColor InterpolateHsl(this HslColor color, HslColor desired, double amount)
    {
      double h;
      double l;
      double s;

      h = ((desired.H - color.H) * amount) + color.H;
      s = ((desired.S - color.S) * amount) + color.S;
      l = ((desired.L - color.L) * amount) + color.L;

      return new HslColor(color.A, h, s, l);
    }
    #endregion
  }
}
