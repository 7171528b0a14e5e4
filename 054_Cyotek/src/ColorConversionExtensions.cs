using System.Collections.Generic;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek
{
  /// <summary>
  /// Converts palettes between the drawing types and the form controls' colour lists; each call
  /// builds a new collection and leaves the source unchanged.
  /// </summary>
  internal static class ColorConversionExtensions
  {
    #region Methods

    /// <summary>
    /// Converts a color collection to an Argb color pallete.
    /// </summary>
    /// <remarks>This method performs the conversion on a best effort basis. You may lose the name of a color.</remarks>
    /// <param name="source">A source collection of <see cref="ColorEntry"/>.</param>
    /// <returns>A <see cref="ArgbColorPalette"/>.</returns>
    public static ArgbColorPalette ToArgbPalette(this Cyotek.Drawing.ColorCollection source)
    {
      ArgbColor[] colors;

      // A null or empty source yields an empty palette rather than throwing, so callers can pass
      // an unset collection.
      if (source == null || source.Count == 0)
      {
        colors = Collections.EmptyArray<ArgbColor>.Empty;
      }
      else
      {
        int count;

        count = source.Count;
        colors = new ArgbColor[count];

        for (int i = 0; i < count; i++)
        {
          // Each entry is flattened to its packed ARGB value, so any colour name is dropped and
          // only the channels survive.
          colors[i] = new ArgbColor(source[i].ToArgb());
        }
      }

      return new ArgbColorPalette(colors);
    }

    /// <summary>
    /// Converts a color collection to a winforms color collection.
    /// </summary>
    /// <returns>A new instance of the <see cref="ColorCollection"/> class containing a copy of the colors from this collection.</returns>
    public static Cyotek.Windows.Forms.ColorCollection ToFormsColors(this Cyotek.Drawing.ColorCollection source)
    {
      Cyotek.Windows.Forms.ColorCollection collection;

      collection = new Cyotek.Windows.Forms.ColorCollection();

      foreach (Cyotek.Drawing.ColorEntry color in source)
      {
        collection.Add(color.ToColor());
      }

      return collection;
    }

    public static Cyotek.Windows.Forms.ColorCollection ToFormsColors(this IEnumerable<Cyotek.Drawing.ColorEntry> source)
    {
      Cyotek.Windows.Forms.ColorCollection collection;

      collection = new Cyotek.Windows.Forms.ColorCollection();

      foreach (Cyotek.Drawing.ColorEntry color in source)
      {
        collection.Add(color.ToColor());
      }

      return collection;
    }

    public static Cyotek.Windows.Forms.ColorCollection ToFormsColors(this ArgbColorPalette source)
    {
      Cyotek.Windows.Forms.ColorCollection collection;

      collection = new Cyotek.Windows.Forms.ColorCollection();

      foreach (Drawing.ArgbColor color in source)
      {
        collection.Add(color.ToColor());
      }

      return collection;
    }

    public static Cyotek.Drawing.ColorCollection ToDrawingColors(this ArgbColorPalette source)
    {
      Cyotek.Drawing.ColorCollection target;

      target = new Drawing.ColorCollection();

      for (int i = 0; i < source.Count; i++)
      {
        Drawing.ArgbColor rgba =source[i];

        // Channels are copied one by one into an Rgba8Color, preserving alpha alongside red, green
        // and blue.
        target.Add(new Rgba8Color(rgba.R, rgba.G, rgba.B, rgba.A));
      }

      return target;
    }

    #endregion
  }
}
