/*
 * Converts colour lists between the colour collection, the ARGB palette and the Windows Forms
 * colour collection, one entry at a time in order.
 */
using System.Collections.Generic;
using Cyotek.Drawing;

namespace Cyotek
{
  internal static class ColorCollectionExtensions
  {
    public static ArgbColorPalette ToArgbColorPalette(this ColorCollection collection)
    {
      ArgbColor[] colors;
      
      // A null or zero-length collection gives a palette over the shared empty array instead of a
      // new array.
      if (collection is not null)
      {
        int count;
        
        count = collection.Count;
        
        if (count is not 0)
        {
          colors = new ArgbColor[count];
          
          for (int i = 0; i < collection.Count; i++)
          {
            // Each entry goes through its 32-bit ARGB value into an ArgbColor at the same index.
            colors[i] = new ArgbColor(collection[i].ToArgb());
          }
        }
        else
        {
          colors = Collections.EmptyArray<ArgbColor>.Empty;
        }
      }
      else
      {
        colors = Collections.EmptyArray<ArgbColor>.Empty;
      }

      return new ArgbColorPalette(colors);
    }

    public static Cyotek.Windows.Forms.ColorCollection ToFormsColorCollection(this ColorCollection collection)
    {
      Cyotek.Windows.Forms.ColorCollection result;

      result = new();

      // Unlike ToArgbColorPalette, this method and the two after it have no null check, so
      // enumeration runs directly on the argument.
      foreach (ColorEntry color in collection)
      {
        result.Add(color.ToColor());
      }

      return result;
    }

    public static Cyotek.Windows.Forms.ColorCollection ToFormsColorCollectionFromEntries(this IEnumerable<ColorEntry> collection)
    {
      Cyotek.Windows.Forms.ColorCollection result;

      result = new();

      foreach (ColorEntry color in collection)
      {
        result.Add(color.ToColor());
      }

      return result;
    }

    public static Cyotek.Windows.Forms.ColorCollection ToFormsColorCollectionFromPalette(this ArgbColorPalette collection)
    {
      Cyotek.Windows.Forms.ColorCollection result;

      result = new();

      foreach (ArgbColor color in collection)
      {
        result.Add(color.ToColor());
      }

      return result;
    }

    public static ColorCollection ToColorCollection(this ArgbColorPalette collection)
    {
      ColorCollection result;

      result = new();

      for (int i = 0; i < collection.Count; i++)
      {
        ArgbColor color;

        color = collection[i];

        // Channels are passed to Rgba8Color in R, G, B, A order, moving alpha from first place in
        // ARGB to last.
        result.Add(new Rgba8Color(color.R, color.G, color.B, color.A));
      }

      return result;
    }
  }
}
