/*
 * Holds a color's alpha, red, green and blue channels as integers, plus a name and an index. The
 * ColorEntry constructor converts the entry to an 8-bit RGBA color and copies its components and
 * name, leaving Index at zero.
 */
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.Drops
{
  internal sealed class RgbColorDrop
  {
    #region Constructors

    public RgbColorDrop() {}

    public RgbColorDrop(ColorEntry color)
    {
      Rgba8Color converted;

      converted = color.ToRgba8Color();

      this.Alpha = converted.A;
      this.Red = converted.R;
      this.Green = converted.G;
      this.Blue = converted.B;
      this.Name = converted.Name;
    }

    #endregion

    #region Properties

    public int Alpha { get; set; }

    public int Blue { get; set; }

    public int Green { get; set; }

    public int Index { get; set; }

    public string Name { get; set; }

    public int Red { get; set; }

    #endregion
  }
}
