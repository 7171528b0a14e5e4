/*
 * Colour arithmetic and palette building for ArgbColor values and pixel arrays. BlendWith and Mix
 * combine two colours, while ColorCount, GetColorTable and GetIndexedPixels reduce a pixel array
 * to its distinct colours and then to one palette index byte per pixel.
 */
namespace Cyotek.Drawing
{
  /// <summary>
  /// Helpers and utility methods for the <see cref="ArgbColor"/> structure
  /// </summary>
  public static class ArgbColorExtensions
  {
    #region Static Methods

    public static ArgbColor BlendWith(this ArgbColor color, ArgbColor blendColor, int alpha)
    {
      // Weights color by alpha/255 and blendColor by the rest, keeping color's alpha; integer
      // division truncates, so alpha 128 of R 255 over R 0 gives 128.
      int r = color.R * alpha / 255 + blendColor.R * (255 - alpha) / 255;
      int g = color.G * alpha / 255 + blendColor.G * (255 - alpha) / 255;
      int b = color.B * alpha / 255 + blendColor.B * (255 - alpha) / 255;

      return ArgbColor.FromArgb(color.A, r, g, b);
    }

    /// <summary>
    /// Returns the number of distinct colours in the pixels.
    /// </summary>
    public static int ColorCount(this ArgbColor[] pixels)
    {
      return new System.Collections.Generic.HashSet<ArgbColor>(pixels).Count;
    }

    public static ArgbColorPalette GetColorTable(this ArgbColor[] pixels)
    {
      return pixels.GetColorTable(false, false);
    }

    /// <summary>
    /// Returns the distinct colours of the pixels in order of first use, optionally as opaque colours and
    /// without the fully transparent pixels.
    /// </summary>
    public static ArgbColorPalette GetColorTable(this ArgbColor[] pixels, bool ignoreAlpha, bool skipTransparent)
    {
      System.Collections.Generic.List<ArgbColor> colors;
      System.Collections.Generic.HashSet<ArgbColor> seen;

      colors = new System.Collections.Generic.List<ArgbColor>();
      seen = new System.Collections.Generic.HashSet<ArgbColor>();

      foreach (ArgbColor pixel in pixels)
      {
        ArgbColor color;

        // Forcing alpha to 255 merges colours that differ only in alpha into one entry.
        color = ignoreAlpha ? ArgbColor.FromArgb(255, pixel.R, pixel.G, pixel.B) : pixel;

        // The transparency test reads the original pixel, so transparent pixels are skipped even
        // when ignoreAlpha is set; a failed Add marks a repeat, preserving first-use order.
        if ((!skipTransparent || pixel.A != 0) && seen.Add(color))
        {
          colors.Add(color);
        }
      }

      return new ArgbColorPalette(colors);
    }

    /// <summary>
    /// Returns the palette index of each pixel; pixels missing from the palette get index 0.
    /// </summary>
    public static byte[] GetIndexedPixels(this ArgbColor[] pixels, ArgbColorPalette palette)
    {
      System.Collections.Generic.Dictionary<ArgbColor, byte> lookup;
      byte[] result;

      lookup = new System.Collections.Generic.Dictionary<ArgbColor, byte>();
      result = new byte[pixels.Length];

      // Walking backwards lets lower indexes overwrite later ones, so a colour listed twice maps
      // to its first index.
      for (int i = palette.Count - 1; i >= 0; i--)
      {
        lookup[palette[i]] = (byte)i;
      }

      for (int i = 0; i < pixels.Length; i++)
      {
        // On a miss TryGetValue writes the default 0.
        lookup.TryGetValue(pixels[i], out result[i]);
      }

      return result;
    }

    public static ArgbColor Mix(this ArgbColor color, ArgbColor blendColor, float opacity)
    {
      float r, g, b, a2, r2, g2, b2;
      float r1 = color.R / 255f;
      float g1 = color.G / 255f;
      float b1 = color.B / 255f;
      float a1 = color.A / 255f;

      r2 = blendColor.R / 255f;
      g2 = blendColor.G / 255f;
      b2 = blendColor.B / 255f;
      a2 = blendColor.A / 255f;

      // Opacity scales only the blend colour's alpha before compositing it over color.
      a2 *= opacity;

      r = r2 * a2 + r1 * a1 * (1f - a2);
      g = g2 * a2 + g1 * a1 * (1f - a2);
      b = b2 * a2 + b1 * a1 * (1f - a2);

      float outA = a1 + (1f - a1) * a2;

      // Dividing by outA un-premultiplies; when both are fully transparent, RGB comes from the
      // blend colour if opacity is positive, else from color.
      if (outA != 0)
      {
        r /= outA;
        g /= outA;
        b /= outA;
      }
      else if (opacity > 0)
      {
        r = r2;
        g = g2;
        b = b2;
      }
      else
      {
        r = r1;
        g = g1;
        b = b1;
      }

      // Convert.ToInt32 rounds to nearest, halves to even, rather than truncating.
      return ArgbColor.FromArgb(System.Convert.ToInt32(outA * 255f), System.Convert.ToInt32(r * 255f), System.Convert.ToInt32(g * 255f), System.Convert.ToInt32(b * 255f));
    }

    #endregion
  }
}
