/*
 * Converts colours between Cyotek.Drawing.ColorCollection, ArgbColorPalette, the Windows Forms
 * ColorCollection and sequences of ColorEntry. Each method creates a new collection and copies the
 * colours into it in source order.
 */
using System.Collections.Generic;
using Cyotek.Drawing;

namespace Cyotek
{
  internal static class ColorConversionExtensions
  {
    #region Static Methods

    public static ArgbColorPalette ToArgbPalette(this ColorCollection colors)
    {
      ArgbColor[] values;
      int i;

      // A null or empty source still yields a palette, built over the shared empty array, so
      // callers never receive null.
      if (colors != null)
      {
        if (colors.Count > 0)
        {
          int count;

          count = colors.Count;
          values = new ArgbColor[count];

          for (i = 0; i < count; i++)
          {
            // Each entry is carried across as its packed ARGB integer.
            values[i] = new ArgbColor(colors[i].ToArgb());
          }
        }
        else
        {
          values = Collections.EmptyArray<ArgbColor>.Empty;
        }
      }
      else
      {
        values = Collections.EmptyArray<ArgbColor>.Empty;
      }

      return new ArgbColorPalette(values);
    }

    public static Windows.Forms.ColorCollection ToWindowsColors(this ColorCollection colors)
    {
      Windows.Forms.ColorCollection result;

      result = new Windows.Forms.ColorCollection();

      // The colors argument must not be null, because foreach over null throws a
      // NullReferenceException.
      foreach (ColorEntry color in colors)
      {
        result.Add(color.ToColor());
      }

      return result;
    }

    public static Windows.Forms.ColorCollection ToWindowsColorsFromEntries(this IEnumerable<ColorEntry> colors)
    {
      Windows.Forms.ColorCollection result;

      result = new Windows.Forms.ColorCollection();

      foreach (ColorEntry color in colors)
      {
        result.Add(color.ToColor());
      }

      return result;
    }

    public static Windows.Forms.ColorCollection ToWindowsColorsFromPalette(this ArgbColorPalette colors)
    {
      Windows.Forms.ColorCollection result;

      result = new Windows.Forms.ColorCollection();

      foreach (ArgbColor color in colors)
      {
        result.Add(color.ToColor());
      }

      return result;
    }

    public static ColorCollection ToColorCollectionFromPalette(this ArgbColorPalette palette)
    {
      ColorCollection result;

      result = new ColorCollection();

      // Each channel is read separately from the ARGB colour and passed on in R, G, B, A order, so
      // alpha moves to the last argument.
      for (int i = 0; i < palette.Count; i++)
      {
        ArgbColor color = palette[i];

        result.Add(new Rgba8Color(color.R, color.G, color.B, color.A));
      }

      return result;
    }
    #endregion
  }
}
