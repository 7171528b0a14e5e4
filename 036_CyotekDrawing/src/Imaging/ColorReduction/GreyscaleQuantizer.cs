/*
 * Builds a palette of evenly spaced opaque greys and maps each colour to a palette index computed
 * from its luminance, so the lookup is arithmetic and never searches the palette.
 */
using System;
using System.Drawing;

namespace Cyotek.Drawing.Imaging.ColorReduction
{
  /// <summary>
  /// Maps pixels by luminance to evenly spaced shades of grey.
  /// </summary>
  public class GreyscaleQuantizer : ColorQuantizer
  {
    #region Constructors

    public GreyscaleQuantizer()
    {
    }

    public GreyscaleQuantizer(IErrorDiffusion dithering)
      : base(dithering)
    {
    }

    #endregion

    #region Methods

    public override ArgbColor[] CreatePalette(ArgbColor[] source, Size size, ColorDepth colorDepth, int maxColors)
    {
      ArgbColor[] result;

      // When any source pixel has zero alpha and more than two colours are allowed, one slot fewer
      // is used for greys.
      if (!size.IsEmpty && maxColors > 2 && Array.Exists(source, c => c.A == 0))
      {
        maxColors--;
      }

      // At least two shades are made, black and white, so the division below never divides by
      // zero.
      result = new ArgbColor[Math.Max(2, maxColors)];

      for (int i = 0; i < result.Length; i++)
      {
        int value;

        // With 4 entries this gives 0, 85, 170 and 255.
        value = i * 255 / (result.Length - 1);
        result[i] = ArgbColor.FromArgb(255, value, value, value);
      }

      return result;
    }

    protected override int GetNearestIndex(ArgbColor[] palette, ArgbColor color, int transparentIndex)
    {
      int shades;
      int luminance;

      // A transparent entry in the last slot is not counted as a grey shade.
      shades = transparentIndex == palette.Length - 1 ? palette.Length - 1 : palette.Length;
      luminance = (int)(0.299 * color.R + 0.587 * color.G + 0.114 * color.B);

      // Adding 127 rounds to the nearest shade instead of truncating: luminance 128 with 4 shades
      // gives (384 + 127) / 255 = 2, the entry holding 170.
      return (luminance * (shades - 1) + 127) / 255;
    }

    #endregion
  }
}
