/*
 * Converts colour lists between the drawing library's ColorCollection of ColorEntry values, the
 * ARGB palette type and the Windows Forms swatch ColorCollection. Every method builds a new result
 * and copies entries across in source order, leaving the source unchanged.
 */
using System.Collections.Generic;
using Cyotek.ColorPaletteEditor.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using ColorCollection = Cyotek.Drawing.ColorCollection;

namespace Cyotek
{
  internal static class PaletteExtensions
  {
    #region Methods

    public static ArgbColorPalette ToArgbColorPalette(this ColorCollection collection)
    {
      ArgbColor[] colors;

      // A null or empty collection yields a palette over the shared empty array, so no new array
      // is allocated.
      if (collection == null || collection.Count == 0)
      {
        colors = Collections.EmptyArray<ArgbColor>.Empty;
      }
      else
      {
        int count;

        count = collection.Count;
        colors = new ArgbColor[count];

        for (int i = 0; i < count; i++)
        {
          // Each entry goes through its ToArgb value, and its index is kept.
          colors[i] = new ArgbColor(collection[i].ToArgb());
        }
      }

      return new ArgbColorPalette(colors);
    }

    public static Cyotek.Windows.Forms.ColorCollection ToSwatchCollection(this ColorCollection collection)
    {
      Cyotek.Windows.Forms.ColorCollection results;

      results = new Cyotek.Windows.Forms.ColorCollection();

      // Unlike ToArgbColorPalette, there is no null check here, so a null collection throws when
      // foreach starts.
      foreach (ColorEntry color in collection)
      {
        results.Add(color.ToColor());
      }

      return results;
    }

    public static Cyotek.Windows.Forms.ColorCollection ToSwatchCollection(this IEnumerable<ColorEntry> sequence)
    {
      Cyotek.Windows.Forms.ColorCollection results;

      results = new Cyotek.Windows.Forms.ColorCollection();

      foreach (ColorEntry color in sequence)
      {
        results.Add(color.ToColor());
      }

      return results;
    }

    public static Cyotek.Windows.Forms.ColorCollection ToSwatchCollection(this ArgbColorPalette palette)
    {
      Cyotek.Windows.Forms.ColorCollection results;

      results = new Cyotek.Windows.Forms.ColorCollection();

      foreach (ArgbColor color in palette)
      {
        results.Add(color.ToColor());
      }

      return results;
    }

    public static ColorCollection ToColorCollection(this ArgbColorPalette palette)
    {
      ColorCollection results;

      results = new ColorCollection();

      for (int i = 0; i < palette.Count; ++i)
      {
        ArgbColor color;

        color = palette[i];
        // All four channels are copied one by one, so alpha survives the conversion.
        results.Add(new Rgba8Color(color.R, color.G, color.B, color.A));
      }

      return results;
    }

    #endregion
  }
}
