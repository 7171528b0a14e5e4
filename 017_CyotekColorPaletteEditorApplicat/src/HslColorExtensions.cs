/*
 * Builds colour-harmony palettes from one HSL colour. Hue schemes set hue-rotated copies beside it
 * via RotateHue. The monochromatic scheme steps saturation down via AdjustSaturation. Shade, tint
 * and tone blend toward black, white or mid-grey through CreateSplitScheme. Each builder returns
 * an HslPalette whose CurrentColor is the input and whose SelectedIndex is the input's position in
 * Colors.
 */
using System.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices
{
  internal static class HslColorExtensions
  {
    #region Class Members

    /// <summary>
    /// Adds angle to the hue and wraps it by one turn. For example, 340 rotated by 30 gives 370,
    /// which becomes 10, and 10 rotated by -270 gives -260, which becomes 100.
    /// </summary>
    internal static HslColor RotateHue(this HslColor color, double angle)
    {
      HslColor result;
      double hue;

      hue = color.H;
      result = new HslColor(color);

      hue += angle;

      if (angle > 0 && hue > 359)
      {
        hue -= 360;
      }
      else if (angle < 0 && hue < 0)
      {
        hue += 360;
      }

      result.H = hue;

      return result;
    }

    /// <summary>
    /// Subtracts the amount from the saturation of a copy built from the input.
    /// </summary>
    internal static HslColor AdjustSaturation(this HslColor color, double saturation)
    {
      HslColor result;
      double s;

      result = new HslColor(color);
      s = color.S;

      s -= saturation;

      if (saturation > 0 && s > 1)
      {
        s -= 1;
      }
      else if (saturation < 0 && s < 0)
      {
        s += 1;
      }

      result.S = s;

      return result;
    }

    /// <summary>
    /// The input sits between neighbours 30 degrees either side, hence SelectedIndex 1.
    /// </summary>
    internal static HslPalette CreateAnalogousScheme(HslColor color)
    {
      HslPalette results;

      results = new HslPalette
      {
        CurrentColor = color,
        SelectedIndex = 1,
        Colors = new[]
        {
          RotateHue(color, -30),
          color,
          RotateHue(color, 30)
        }
      };

      return results;
    }

    /// <summary>
    /// Pairs the input with the hue opposite it.
    /// </summary>
    internal static HslPalette CreateComplementaryScheme(HslColor color)
    {
      HslPalette results;

      results = new HslPalette
      {
        CurrentColor = color,
        SelectedIndex = 0,
        Colors = new[]
        {
          color,
          RotateHue(color, 180)
        }
      };

      return results;
    }

    /// <summary>
    /// Twelve hues 30 degrees apart, wrapping past 359. Starting at 100 gives 100, 130 and so on to
    /// 340, then 370 becomes 10, and the last, 430, becomes 70.
    /// </summary>
    internal static HslPalette CreateColorWheelScheme(HslColor color)
    {
      HslPalette results;
      double hue;
      HslColor[] segments;

      hue = color.H;
      segments = new HslColor[12];

      for (int i = 0; i < 12; i++)
      {
        HslColor color1;
        double segmentHue;

        color1 = color;

        segmentHue = hue + 30 * i;

        if (segmentHue > 359)
        {
          segmentHue -= 360;
        }

        color1.H = segmentHue;

        segments[i] = color1;
      }

      results = new HslPalette
      {
        CurrentColor = color,
        SelectedIndex = 0,
        Colors = segments
      };

      return results;
    }

    internal static HslPalette CreateMonochromaticScheme(HslColor color)
    {
      HslColor[] segments;
      double adjust;

      // Saturation 0.8 gives a step of 0.2 and entries 0.8, 0.6, 0.4 and 0.2. An input with
      // saturation 0 yields four equal entries.
      adjust = color.S / 4;
      segments = new[]
      {
        color,
        AdjustSaturation(color, adjust),
        AdjustSaturation(color, adjust * 2),
        AdjustSaturation(color, adjust * 3),
      };

      return new HslPalette
      {
        CurrentColor = color,
        SelectedIndex = 0,
        Colors = segments
      };
    }

    internal static HslPalette CreateShadeScheme(HslColor color)
    {
      return CreateSplitScheme(color, Color.Black);
    }

    /// <summary>
    /// The two hues 150 degrees either side of the input, flanking its complement.
    /// </summary>
    internal static HslPalette CreateSplitComplementaryScheme(HslColor color)
    {
      return new HslPalette
      {
        CurrentColor = color,
        SelectedIndex = 0,
        Colors = new[]
        {
          color,
          RotateHue(color, -150),
          RotateHue(color, 150)
        }
      };
    }

    internal static HslPalette CreateTetradicScheme(HslColor color)
    {
      return new HslPalette
      {
        CurrentColor = color,
        SelectedIndex = 0,
        Colors = new[]
        {
          color,
          RotateHue(color, -90),
          RotateHue(color, -180),
          RotateHue(color, -270)
        }
      };
    }

    /// <summary>
    /// The input plus hues 60, 180 and 240 degrees below it.
    /// </summary>
    internal static HslPalette CreateDoubleSplitScheme(HslColor color)
    {
      HslPalette results;

      results = new HslPalette
      {
        CurrentColor = color,
        SelectedIndex = 0,
        Colors = new[]
        {
          color,
          RotateHue(color, -60),
          RotateHue(color, -180),
          RotateHue(color, -240)
        }
      };

      return results;
    }

    internal static HslPalette CreateTintScheme(HslColor color)
    {
      return CreateSplitScheme(color, Color.White);
    }

    internal static HslPalette CreateToneScheme(HslColor color)
    {
      return CreateSplitScheme(color, Color.FromArgb(127, 127, 127));
    }

    internal static HslPalette CreateTriadicScheme(HslColor color)
    {
      return new HslPalette
      {
        CurrentColor = color,
        SelectedIndex = 1,
        Colors = new[]
        {
          RotateHue(color, -120),
          color,
          RotateHue(color, 120)
        }
      };
    }

    /// <summary>
    /// Returns 12 entries. The first is the input, followed by RGB blends from the input toward the
    /// target at fractions 0.0 to 1.0 in steps of 0.1, each returned as HSL. Shade, tint and tone
    /// differ only in the target passed in.
    /// </summary>
    private static HslPalette CreateSplitScheme(HslColor color, Color colors)
    {
      HslPalette result;
      Color rgb;

      rgb = color.ToRgbColor();
      result = new HslPalette
      {
        CurrentColor = color,
        SelectedIndex = 0,
        Colors = new[]
        {
          color,
          ColorInterpolation.InterpolateToHsl(rgb, colors, 0.0),
          ColorInterpolation.InterpolateToHsl(rgb, colors, 0.1),
          ColorInterpolation.InterpolateToHsl(rgb, colors, 0.2),
          ColorInterpolation.InterpolateToHsl(rgb, colors, 0.3),
          ColorInterpolation.InterpolateToHsl(rgb, colors, 0.4),
          ColorInterpolation.InterpolateToHsl(rgb, colors, 0.5),
          ColorInterpolation.InterpolateToHsl(rgb, colors, 0.6),
          ColorInterpolation.InterpolateToHsl(rgb, colors, 0.7),
          ColorInterpolation.InterpolateToHsl(rgb, colors, 0.8),
          ColorInterpolation.InterpolateToHsl(rgb, colors, 0.9),
          ColorInterpolation.InterpolateToHsl(rgb, colors, 1.0)
        }
      };

      return result;
    }

    #endregion
  }
}
