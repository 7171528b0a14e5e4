/*
 * Extension helpers for System.Drawing colors: blending two colors, brightness and contrast tests,
 * a channel-swap-or-invert transform, nearest known-color lookup, grayscale conversion and packing
 * into an integer. GetUnusedColor is the one multi-step routine. It looks for a color first among
 * palette slots that no pixel byte refers to, then among a fixed list of sixteen colors, then
 * among a generated palette. It hands each list search to GetFirstUsedColor. The class has no
 * fields, so calls share no state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Cyotek.Drawing.Imaging.ColorReduction;

namespace Cyotek.Drawing
{
  public static class ColorExtensions
  {
    #region Public Methods

    /// <summary>
    /// Mixes each RGB channel as color*alpha/255 plus blendColor*(255-alpha)/255, so alpha 255
    /// gives color's channels and 0 gives blendColor's, and color's own alpha is kept. Each term is
    /// truncated before adding: R 200 over R 100 with alpha 128 gives 25600/255=100 plus
    /// 12700/255=49, so 149 rather than the exact 150.2. Alpha outside 0–255 can push a channel
    /// outside 0–255, which Color.FromArgb rejects with an ArgumentException.
    /// </summary>
    public static Color BlendWith(this Color color, Color blendColor, int alpha)
    {
      int red;
      int green;
      int blue;

      red = (color.R * alpha / 255) + (blendColor.R * (255 - alpha) / 255);
      green = (color.G * alpha / 255) + (blendColor.G * (255 - alpha) / 255);
      blue = (color.B * alpha / 255) + (blendColor.B * (255 - alpha) / 255);

      return Color.FromArgb(color.A, red, green, blue);
    }

    /// <summary>
    /// Takes the square root of a weighted sum of squared channels, with weights 0.299, 0.587 and
    /// 0.114 that total 1, so the result runs 0–255 and alpha is ignored. The cast truncates: pure
    /// red gives about 139.4, so 139, and pure blue gives about 86.1, so 86.
    /// </summary>
    public static int GetBrightness(this Color color)
    {
      double result;

      result = (color.R * color.R * 0.299) + (color.G * color.G * 0.587) + (color.B * color.B * 0.114);

      return (int)Math.Sqrt(result);
    }

    /// <summary>
    /// Picks black or white by the background's weighted luma, rounded by Convert.ToInt32. Black is
    /// chosen when 255 minus luma is under 105, which means luma 151 or more. A gray of 150 gives
    /// 105, which is not under the limit, so the result is white.
    /// </summary>
    public static Color GetFixedContrast(this Color bg)
    {
      int limit;
      int fg = 0;

      limit = 105;

      fg = Convert.ToInt32((bg.R * 0.299) + (bg.G * 0.587) + (bg.B * 0.114));

      if ((255 - fg) < limit)
      {
        return Color.Black;
      }
      else
      {
        return Color.White;
      }
    }

    /// <summary>
    /// Tries three sources in turn and moves on only while the result is still Color.Empty. If none
    /// of them yields a color, Color.Empty is returned.
    /// </summary>
    public static Color GetUnusedColor(this ArgbColorPalette palette, byte[] imageData, bool checkPaletteFirst)
    {
      Color retVal;

      retVal = Color.Empty;

      if (checkPaletteFirst)
      {
        // Each palette index is compared with every byte of imageData, so the cost is palette size
        // times data length. The first index that no byte equals gives that entry's color. Indexes
        // above 255 can never equal a byte, so they always count as unused.
        for (int i = 0; i < palette.Count; i++)
        {
          if (!imageData.Any(b => b == i))
          {
            ArgbColor argbColor = palette[i];
            retVal = argbColor.ToColor();
            break;
          }
        }
      }

      // Takes the first of these sixteen colors that the palette lacks, in list order, so white is
      // tried before black.
      if (retVal.IsEmpty)
      {
        // egavga
        retVal = GetFirstUsedColor(palette, new[] {
          Color.FromArgb(255, 255, 255),
          Color.FromArgb(0, 0, 0),
          Color.FromArgb(128, 0, 0),
          Color.FromArgb(0, 128, 0),
          Color.FromArgb(128, 128, 0),
          Color.FromArgb(0, 0, 128),
          Color.FromArgb(128, 0, 128),
          Color.FromArgb(0, 128, 128),
          Color.FromArgb(192, 192, 192),
          Color.FromArgb(128, 128, 128),
          Color.FromArgb(255, 0, 0),
          Color.FromArgb(0, 255, 0),
          Color.FromArgb(255, 255, 0),
          Color.FromArgb(0, 0, 255),
          Color.FromArgb(255, 0, 255),
          Color.FromArgb(0, 255, 255)
        });
      }

      // If the palette holds every generated color, the result stays Color.Empty.
      if (retVal.IsEmpty)
      {
        // try the webpalette
        retVal = GetFirstUsedColor(palette, GetWebPalette());
      }

      return retVal;
    }

    /// <summary>
    /// Builds a color with red and blue swapped and green kept. Both tests in the condition compare
    /// the same red–blue difference. When that difference is 5 or less, the swap would barely
    /// change anything, so all three channels are inverted instead. For example, (200,100,50) gives
    /// (50,100,200), while (128,0,130) swaps to (130,0,128) and then inverts to (125,255,127). The
    /// source alpha is dropped, so the result is opaque.
    /// </summary>
    public static Color Invert(this Color startingColor)
    {
      byte r, g, b;

      r = startingColor.B;
      g = startingColor.G;
      b = startingColor.R;

      if (Math.Abs(r - startingColor.R) <= 5 && Math.Abs(b - startingColor.B) <= 5)
      {
        r = (byte)(255 - r);
        g = (byte)(255 - g);
        b = (byte)(255 - b);
      }

      return Color.FromArgb(r, g, b);
    }

    /// <summary>
    /// A color counts as dark when GetBrightness is below 130, so pure blue (86) is dark and pure
    /// red (139) is not.
    /// </summary>
    public static bool IsDark(this Color color)
    {
      return ColorExtensions.GetBrightness(color) < 130;
    }

    /// <summary>
    /// Finds the nearest known color by squared distance over R, G and B, ignoring alpha, walking
    /// KnownColor values from 28 up to YellowGreen inclusive. An exact match ends the search. On
    /// equal distances the earlier value wins, because the test is strictly less than. The largest
    /// distance, 3×255², fits in an int.
    /// </summary>
    public static KnownColor MatchKnownColor(this Color color)
    {
      int test = int.MaxValue;
      KnownColor retVal;

      retVal = KnownColor.Transparent;
      for (int i = 28; i <= (int)KnownColor.YellowGreen; i++)
      {
        Color other = Color.FromKnownColor((KnownColor)i);
        int sq;

        sq = ((other.R - color.R) * (other.R - color.R)) + ((other.G - color.G) * (other.G - color.G)) + ((other.B - color.B) * (other.B - color.B));

        if (sq == 0)
        {
          // direct match
          retVal = (KnownColor)i;
          break;
        }
        else if (sq < test)
        {
          test = sq;
          retVal = (KnownColor)i;
        }
      }

      return retVal;
    }

    public static Color ToGrayscale(this Color inputColor)
    {
      int luma;

      // Uses luma weights 0.3, 0.59 and 0.11 and truncates, keeping the source alpha. For example,
      // (100,150,200) gives 30+88.5+22=140.5, so gray 140.
      luma = (int)((inputColor.R * 0.3) + (inputColor.G * 0.59) + (inputColor.B * 0.11));

      return Color.FromArgb(inputColor.A, luma, luma, luma);
    }

    /// <summary>
    /// Packs red into bits 0–7, green into 8–15 and blue into 16–23, leaving the top byte zero and
    /// dropping alpha. R 0x12, G 0x34, B 0x56 gives 0x563412.
    /// </summary>
    public static int ToRgb(this Color color)
    {
      return (color.B & 0xff) << 16 | (color.G & 0xff) << 8 | color.R;
    }

    /// <summary>
    /// Returns the first entry of matchPalette, in its own order, that imagePalette does not
    /// contain, or Color.Empty if every entry is present. This overload serves the generated
    /// palette, and the next one does the same for a plain Color sequence.
    /// </summary>
    private static Color GetFirstUsedColor(ArgbColorPalette imagePalette, ArgbColorPalette matchPalette)
    {
      Color color = Color.Empty;

      foreach (ArgbColor outer in matchPalette)
      {
        if (!imagePalette.Contains(outer))
        {
          color = outer.ToColor();
          break;
        }
      }

      return color;
    }

    private static Color GetFirstUsedColor(ArgbColorPalette imagePalette, IEnumerable<Color> matchPalette)
    {
      Color color = Color.Empty;

      foreach (var outer in matchPalette)
      {
        if (!imagePalette.Contains(outer))
        {
          color = outer;
          break;
        }
      }

      return color;
    }

    /// <summary>
    /// Builds a new palette on every call, using only channel values 0, 51, 102, 153, 204 and 255.
    /// Entries are grouped by hue, and the list ends with six grays from white to black.
    /// GetFirstUsedColor takes the first missing entry, so this order decides which color
    /// GetUnusedColor returns.
    /// </summary>
    private static ArgbColorPalette GetWebPalette()
    {
      return new ArgbColorPalette(new[]
      {
        ArgbColor.FromArgb(255,   0, 255),
        ArgbColor.FromArgb(255,  51, 255),
        ArgbColor.FromArgb(204,   0, 204),
        ArgbColor.FromArgb(255, 102, 255),
        ArgbColor.FromArgb(204,  51, 204),
        ArgbColor.FromArgb(153,   0, 153),
        ArgbColor.FromArgb(255, 153, 255),
        ArgbColor.FromArgb(204, 102, 204),
        ArgbColor.FromArgb(153,  51, 153),
        ArgbColor.FromArgb(102,   0, 102),
        ArgbColor.FromArgb(255, 204, 255),
        ArgbColor.FromArgb(204, 153, 204),
        ArgbColor.FromArgb(153, 102, 153),
        ArgbColor.FromArgb(102,  51, 102),
        ArgbColor.FromArgb( 51,   0,  51),
        ArgbColor.FromArgb(204,   0, 255),
        ArgbColor.FromArgb(204,  51, 255),
        ArgbColor.FromArgb(153,   0, 204),
        ArgbColor.FromArgb(204, 102, 255),
        ArgbColor.FromArgb(153,  51, 204),
        ArgbColor.FromArgb(102,   0, 153),
        ArgbColor.FromArgb(204, 153, 255),
        ArgbColor.FromArgb(153, 102, 204),
        ArgbColor.FromArgb(102,  51, 153),
        ArgbColor.FromArgb( 51,   0, 102),
        ArgbColor.FromArgb(153,   0, 255),
        ArgbColor.FromArgb(153,  51, 255),
        ArgbColor.FromArgb(102,   0, 204),
        ArgbColor.FromArgb(153, 102, 255),
        ArgbColor.FromArgb(102,  51, 204),
        ArgbColor.FromArgb( 51,   0, 153),
        ArgbColor.FromArgb(102,   0, 255),
        ArgbColor.FromArgb(102,  51, 255),
        ArgbColor.FromArgb( 51,   0, 204),
        ArgbColor.FromArgb( 51,   0, 255),
        ArgbColor.FromArgb(  0,   0, 255),
        ArgbColor.FromArgb( 51,  51, 255),
        ArgbColor.FromArgb(  0,   0, 204),
        ArgbColor.FromArgb(102, 102, 255),
        ArgbColor.FromArgb( 51,  51, 204),
        ArgbColor.FromArgb(  0,   0, 153),
        ArgbColor.FromArgb(153, 153, 255),
        ArgbColor.FromArgb(102, 102, 204),
        ArgbColor.FromArgb( 51,  51, 153),
        ArgbColor.FromArgb(  0,   0, 102),
        ArgbColor.FromArgb(204, 204, 255),
        ArgbColor.FromArgb(153, 153, 204),
        ArgbColor.FromArgb(102, 102, 153),
        ArgbColor.FromArgb( 51,  51, 102),
        ArgbColor.FromArgb(  0,   0,  51),
        ArgbColor.FromArgb(  0,  51, 255),
        ArgbColor.FromArgb( 51, 102, 255),
        ArgbColor.FromArgb(  0,  51, 204),
        ArgbColor.FromArgb(  0, 102, 255),
        ArgbColor.FromArgb(102, 153, 255),
        ArgbColor.FromArgb( 51, 102, 204),
        ArgbColor.FromArgb(  0,  51, 153),
        ArgbColor.FromArgb( 51, 153, 255),
        ArgbColor.FromArgb(  0, 102, 204),
        ArgbColor.FromArgb(  0, 153, 255),
        ArgbColor.FromArgb(153, 204, 255),
        ArgbColor.FromArgb(102, 153, 204),
        ArgbColor.FromArgb( 51, 102, 153),
        ArgbColor.FromArgb(  0,  51, 102),
        ArgbColor.FromArgb(102, 204, 255),
        ArgbColor.FromArgb( 51, 153, 204),
        ArgbColor.FromArgb(  0, 102, 153),
        ArgbColor.FromArgb( 51, 204, 255),
        ArgbColor.FromArgb(  0, 153, 204),
        ArgbColor.FromArgb(  0, 204, 255),
        ArgbColor.FromArgb(  0, 255, 255),
        ArgbColor.FromArgb( 51, 255, 255),
        ArgbColor.FromArgb(  0, 204, 204),
        ArgbColor.FromArgb(102, 255, 255),
        ArgbColor.FromArgb( 51, 204, 204),
        ArgbColor.FromArgb(  0, 153, 153),
        ArgbColor.FromArgb(153, 255, 255),
        ArgbColor.FromArgb(102, 204, 204),
        ArgbColor.FromArgb( 51, 153, 153),
        ArgbColor.FromArgb(  0, 102, 102),
        ArgbColor.FromArgb(204, 255, 255),
        ArgbColor.FromArgb(153, 204, 204),
        ArgbColor.FromArgb(102, 153, 153),
        ArgbColor.FromArgb( 51, 102, 102),
        ArgbColor.FromArgb(  0,  51,  51),
        ArgbColor.FromArgb(  0, 255, 204),
        ArgbColor.FromArgb( 51, 255, 204),
        ArgbColor.FromArgb(  0, 204, 153),
        ArgbColor.FromArgb(102, 255, 204),
        ArgbColor.FromArgb( 51, 204, 153),
        ArgbColor.FromArgb(  0, 153, 102),
        ArgbColor.FromArgb(153, 255, 204),
        ArgbColor.FromArgb(102, 204, 153),
        ArgbColor.FromArgb( 51, 153, 102),
        ArgbColor.FromArgb(  0, 102,  51),
        ArgbColor.FromArgb(  0, 255, 153),
        ArgbColor.FromArgb( 51, 255, 153),
        ArgbColor.FromArgb(  0, 204, 102),
        ArgbColor.FromArgb(102, 255, 153),
        ArgbColor.FromArgb( 51, 204, 102),
        ArgbColor.FromArgb(  0, 153,  51),
        ArgbColor.FromArgb(  0, 255, 102),
        ArgbColor.FromArgb( 51, 255, 102),
        ArgbColor.FromArgb(  0, 204,  51),
        ArgbColor.FromArgb(  0, 255,  51),
        ArgbColor.FromArgb(  0, 255,   0),
        ArgbColor.FromArgb( 51, 255,  51),
        ArgbColor.FromArgb(  0, 204,   0),
        ArgbColor.FromArgb(102, 255, 102),
        ArgbColor.FromArgb( 51, 204,  51),
        ArgbColor.FromArgb(  0, 153,   0),
        ArgbColor.FromArgb(153, 255, 153),
        ArgbColor.FromArgb(102, 204, 102),
        ArgbColor.FromArgb( 51, 153,  51),
        ArgbColor.FromArgb(  0, 102,   0),
        ArgbColor.FromArgb(204, 255, 204),
        ArgbColor.FromArgb(153, 204, 153),
        ArgbColor.FromArgb(102, 153, 102),
        ArgbColor.FromArgb( 51, 102,  51),
        ArgbColor.FromArgb(  0,  51,   0),
        ArgbColor.FromArgb( 51, 255,   0),
        ArgbColor.FromArgb(102, 255,  51),
        ArgbColor.FromArgb( 51, 204,   0),
        ArgbColor.FromArgb(102, 255,   0),
        ArgbColor.FromArgb(153, 255, 102),
        ArgbColor.FromArgb(102, 204,  51),
        ArgbColor.FromArgb( 51, 153,   0),
        ArgbColor.FromArgb(153, 255,  51),
        ArgbColor.FromArgb(102, 204,   0),
        ArgbColor.FromArgb(153, 255,   0),
        ArgbColor.FromArgb(204, 255, 153),
        ArgbColor.FromArgb(153, 204, 102),
        ArgbColor.FromArgb(102, 153,  51),
        ArgbColor.FromArgb( 51, 102,   0),
        ArgbColor.FromArgb(204, 255, 102),
        ArgbColor.FromArgb(153, 204,  51),
        ArgbColor.FromArgb(102, 153,   0),
        ArgbColor.FromArgb(204, 255,  51),
        ArgbColor.FromArgb(153, 204,   0),
        ArgbColor.FromArgb(204, 255,   0),
        ArgbColor.FromArgb(255, 255,   0),
        ArgbColor.FromArgb(255, 255,  51),
        ArgbColor.FromArgb(204, 204,   0),
        ArgbColor.FromArgb(255, 255, 102),
        ArgbColor.FromArgb(204, 204,  51),
        ArgbColor.FromArgb(153, 153,   0),
        ArgbColor.FromArgb(255, 255, 153),
        ArgbColor.FromArgb(204, 204, 102),
        ArgbColor.FromArgb(153, 153,  51),
        ArgbColor.FromArgb(102, 102,   0),
        ArgbColor.FromArgb(255, 255, 204),
        ArgbColor.FromArgb(204, 204, 153),
        ArgbColor.FromArgb(153, 153, 102),
        ArgbColor.FromArgb(102, 102,  51),
        ArgbColor.FromArgb( 51,  51,   0),
        ArgbColor.FromArgb(255, 204,   0),
        ArgbColor.FromArgb(255, 204,  51),
        ArgbColor.FromArgb(204, 153,   0),
        ArgbColor.FromArgb(255, 204, 102),
        ArgbColor.FromArgb(204, 153,  51),
        ArgbColor.FromArgb(153, 102,   0),
        ArgbColor.FromArgb(255, 204, 153),
        ArgbColor.FromArgb(204, 153, 102),
        ArgbColor.FromArgb(153, 102,  51),
        ArgbColor.FromArgb(102,  51,   0),
        ArgbColor.FromArgb(255, 153,   0),
        ArgbColor.FromArgb(255, 153,  51),
        ArgbColor.FromArgb(204, 102,   0),
        ArgbColor.FromArgb(255, 153, 102),
        ArgbColor.FromArgb(204, 102,  51),
        ArgbColor.FromArgb(153,  51,   0),
        ArgbColor.FromArgb(255, 102,   0),
        ArgbColor.FromArgb(255, 102,  51),
        ArgbColor.FromArgb(204,  51,   0),
        ArgbColor.FromArgb(255,  51,   0),
        ArgbColor.FromArgb(255,   0,   0),
        ArgbColor.FromArgb(255,  51,  51),
        ArgbColor.FromArgb(204,   0,   0),
        ArgbColor.FromArgb(255, 102, 102),
        ArgbColor.FromArgb(204,  51,  51),
        ArgbColor.FromArgb(153,   0,   0),
        ArgbColor.FromArgb(255, 153, 153),
        ArgbColor.FromArgb(204, 102, 102),
        ArgbColor.FromArgb(153,  51,  51),
        ArgbColor.FromArgb(102,   0,   0),
        ArgbColor.FromArgb(255, 204, 204),
        ArgbColor.FromArgb(204, 153, 153),
        ArgbColor.FromArgb(153, 102, 102),
        ArgbColor.FromArgb(102,  51,  51),
        ArgbColor.FromArgb( 51,   0,   0),
        ArgbColor.FromArgb(255,   0,  51),
        ArgbColor.FromArgb(255,  51, 102),
        ArgbColor.FromArgb(204,   0,  51),
        ArgbColor.FromArgb(255,   0, 102),
        ArgbColor.FromArgb(255, 102, 153),
        ArgbColor.FromArgb(204,  51, 102),
        ArgbColor.FromArgb(153,   0,  51),
        ArgbColor.FromArgb(255,  51, 153),
        ArgbColor.FromArgb(204,   0, 102),
        ArgbColor.FromArgb(255,   0, 153),
        ArgbColor.FromArgb(255, 153, 204),
        ArgbColor.FromArgb(204, 102, 153),
        ArgbColor.FromArgb(153,  51, 102),
        ArgbColor.FromArgb(102,   0,  51),
        ArgbColor.FromArgb(255, 102, 204),
        ArgbColor.FromArgb(204,  51, 153),
        ArgbColor.FromArgb(153,   0, 102),
        ArgbColor.FromArgb(255,  51, 204),
        ArgbColor.FromArgb(204,   0, 153),
        ArgbColor.FromArgb(255,   0, 204),
        ArgbColor.FromArgb(255, 255, 255),
        ArgbColor.FromArgb(204, 204, 204),
        ArgbColor.FromArgb(153, 153, 153),
        ArgbColor.FromArgb(102, 102, 102),
        ArgbColor.FromArgb( 51,  51,  51),
        ArgbColor.FromArgb(  0,   0,   0)
      });
    }

    #endregion
  }
}
