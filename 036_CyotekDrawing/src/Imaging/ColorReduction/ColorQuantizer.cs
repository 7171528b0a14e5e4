/*
 * Maps pixels to palette indices: the derived CreatePalette picks the colours, and Quantize adds a
 * transparent entry when needed, optionally dithers, and matches each pixel to its nearest entry
 * through a per-colour cache. Dithering works on a copy, so the caller's array is not changed and
 * alpha tests read the original pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Cyotek.Drawing.Imaging.ColorReduction
{
  /// <summary>
  /// Base of the quantizers: a derived class chooses the palette, this class maps each pixel to its
  /// nearest palette entry and applies the optional dithering. Pixels with zero alpha map to a
  /// transparent entry unless the size is empty.
  /// </summary>
  public abstract class ColorQuantizer : IColorQuantizer, IPaletteQuantizer
  {
    #region Constructors

    protected ColorQuantizer()
    {
    }

    protected ColorQuantizer(IErrorDiffusion dithering)
    {
      this.Dithering = dithering;
    }

    #endregion

    #region Properties

    public IErrorDiffusion Dithering { get; set; }

    #endregion

    #region Methods

    public abstract ArgbColor[] CreatePalette(ArgbColor[] source, Size size, ColorDepth colorDepth, int maxColors);

    public ColorQuantizeResult Quantize(ArgbColor[] source, Size size)
    {
      return this.Quantize(source, size, ColorDepth.Depth8Bit, 256);
    }

    public ColorQuantizeResult Quantize(ArgbColor[] source, Size size, ColorDepth colorDepth, int maxColors)
    {
      ArgbColor[] palette;
      ArgbColor[] data;
      byte[] indices;
      int width;
      int height;
      int transparentIndex;
      Dictionary<int, byte> cache;

      // The depth's enum value counts as bits, capped at 8: maxColors 300 at a depth valued 4
      // becomes 16, and zero becomes 1.
      maxColors = Math.Max(1, Math.Min(maxColors, 1 << Math.Min((int)colorDepth, 8)));
      transparentIndex = -1;
      palette = this.CreatePalette(source, size, colorDepth, maxColors);

      if (!size.IsEmpty && Array.Exists(source, c => c.A == 0))
      {
        transparentIndex = Array.IndexOf(palette, ArgbColor.Empty);

        if (transparentIndex == -1)
        {
          // The slot goes just past the palette or, once the palette holds maxColors entries, onto
          // index maxColors - 1: 255 entries at 256 colours grow to 256, while 256 entries lose
          // their last colour.
          transparentIndex = Math.Min(palette.Length, maxColors - 1);
          Array.Resize(ref palette, Math.Max(palette.Length, transparentIndex + 1));
          palette[transparentIndex] = ArgbColor.Empty;
        }
      }

      // An empty size treats the pixels as one row for the dithering positions.
      width = size.IsEmpty ? source.Length : size.Width;
      height = size.IsEmpty ? 1 : size.Height;
      data = this.Dithering != null ? (ArgbColor[])source.Clone() : source;
      indices = new byte[source.Length];
      cache = new Dictionary<int, byte>();

      // A prescan method, like ordered dithering, shifts every pixel before any matching.
      if (this.Dithering != null && this.Dithering.Prescan)
      {
        for (int i = 0; i < data.Length; i++)
        {
          this.Dithering.Diffuse(data, data[i], data[i], i % width, i / width, width, height);
        }
      }

      for (int i = 0; i < data.Length; i++)
      {
        ArgbColor color;
        byte index;

        color = data[i];

        // Zero alpha counts only when a transparent entry exists; otherwise such pixels are
        // matched by colour.
        if (transparentIndex != -1 && source[i].A == 0)
        {
          index = (byte)transparentIndex;
        }
        else if (!cache.TryGetValue(color.ToArgb(), out index))
        {
          index = (byte)this.GetNearestIndex(palette, color, transparentIndex);
          cache.Add(color.ToArgb(), index);
        }

        indices[i] = index;

        // Error diffusion follows each match, pushing the error onto pixels not yet visited;
        // transparent pixels pass none on.
        if (this.Dithering != null && !this.Dithering.Prescan && index != transparentIndex)
        {
          this.Dithering.Diffuse(data, color, palette[index], i % width, i / width, width, height);
        }
      }

      return new ColorQuantizeResult(indices, new ArgbColorPalette(palette), size, transparentIndex);
    }

    public ColorQuantizeResult Quantize(Bitmap bitmap, ColorDepth colorDepth, int maxColors)
    {
      return this.Quantize(bitmap.GetPixels(), bitmap.Size, colorDepth, maxColors);
    }

    public ColorQuantizeResult Quantize(Bitmap bitmap)
    {
      return this.Quantize(bitmap, ColorDepth.Depth8Bit, 256);
    }

    /// <summary>
    /// Returns the index of the palette entry nearest to the colour by Euclidean distance in RGB.
    /// </summary>
    protected virtual int GetNearestIndex(ArgbColor[] palette, ArgbColor color, int transparentIndex)
    {
      int result;
      int best;

      result = 0;
      best = int.MaxValue;

      for (int i = 0; i < palette.Length; i++)
      {
        int r;
        int g;
        int b;
        int distance;

        r = palette[i].R - color.R;
        g = palette[i].G - color.G;
        b = palette[i].B - color.B;
        // Squared distance ranks entries like true distance without a square root; (10,20,30)
        // against black scores 1400.
        distance = r * r + g * g + b * b;

        // Ties keep the earlier entry, and the transparent entry is skipped; if it is the only
        // entry the result is 0.
        if (distance < best && i != transparentIndex)
        {
          best = distance;
          result = i;
        }
      }

      return result;
    }

    #endregion
  }
}
