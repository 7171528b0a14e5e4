using System;
using System.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices
{
  internal static class ColorBlending
  {
    #region  Methods 

    /// <summary>
    /// Interpolates a color with another color at a specified position.
    /// </summary>
    /// <returns>
    /// A color that is the interpolated color between this color and the supplied color.
    /// </returns>
    /// <param name="otherColor">The other color. </param>
    /// <param name="by">
    /// The slope (or percentage) that controls how far toward the other color this color should be interpolated.  (ex: a slope of .25 will be 25% between this color and the other color.)
    /// </param>
    public static HslColor BlendRgb(this Color color, Color otherColor, double by)
    {
      int g;
      int b;
      int r;

      // Each channel moves linearly and Convert.ToInt32 rounds half to even, so 0 to 255 at 0.5
      // gives 127.5, which becomes 128. Alpha is always taken from the first colour.
      r = Convert.ToInt32((otherColor.R - color.R) * by + color.R);
      g = Convert.ToInt32((otherColor.G - color.G) * by + color.G);
      b = Convert.ToInt32((otherColor.B - color.B) * by + color.B);

      return new HslColor(Color.FromArgb(color.A, r, g, b));
    }

    /// <summary>
    /// Interpolates an HLS color with another color at a specified position.
    /// </summary>
    /// <returns>
    /// An HLS color that is the interpolated color between this color and the supplied color.
    /// </returns>
    /// <param name="otherColor">The other color.</param>
    /// <param name="by">
    /// The slope (or percentage) that controls how far toward the other color this color should be interpolated.  (ex: a slope of .25 will be 25% between this color and the other color.)
    /// </param>
    public static HslColor BlendHsl(this HslColor color, HslColor otherColor, double by)
    {
      double h;
      double l;
      double s;

      // Hue, saturation and lightness are each interpolated independently; a fraction of 0 returns
      // the first colour's values and 1 returns the other's.
      h = (otherColor.H - color.H) * by + color.H;
      s = (otherColor.S - color.S) * by + color.S;
      l = (otherColor.L - color.L) * by + color.L;

      // The constructor takes lightness before saturation, which is why l is passed ahead of s.
      return new HslColor(color.A, h, s, l);
    }

    #endregion
  }
}
