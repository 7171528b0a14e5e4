/*
 * Supplies the palette that ColorQuantizer.Quantize matches pixels against, while mapping and
 * dithering stay in the base class. A fixed palette is copied on each call. Otherwise colours are
 * made opaque and de-duplicated, and while they outnumber maxColors, the box with the widest
 * channel range is split at its median along that channel until there are maxColors boxes, each
 * giving its mean colour.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Cyotek.Drawing.Imaging.ColorReduction
{
  /// <summary>
  /// Maps pixels to the nearest colour of a fixed palette or, without one, of a palette built from
  /// the image by median cut (the image's own colours when they already fit).
  /// </summary>
  public class EuclideanQuantizer : ColorQuantizer
  {
    #region Constructors

    public EuclideanQuantizer()
    {
    }

    public EuclideanQuantizer(IErrorDiffusion dithering)
      : base(dithering)
    {
    }

    public EuclideanQuantizer(ArgbColorPalette palette)
      : this(palette?.ToArray(), null)
    {
    }

    public EuclideanQuantizer(ArgbColor[] palette, IErrorDiffusion dithering)
      : base(dithering)
    {
      this.Palette = palette;
    }

    #endregion

    #region Properties

    public ArgbColor[] Palette { get; }

    #endregion

    #region Methods

    public override ArgbColor[] CreatePalette(ArgbColor[] source, Size size, ColorDepth colorDepth, int maxColors)
    {
      List<ArgbColor> colors;
      List<List<ArgbColor>> boxes;

      if (this.Palette != null && this.Palette.Length > 0)
      {
        // A copy, because the base class may write its transparent entry into the array it gets.
        return (ArgbColor[])this.Palette.Clone();
      }

      // transparent pixels get their own entry, so one slot is kept back for them
      if (!size.IsEmpty && maxColors > 1 && Array.Exists(source, c => c.A == 0))
      {
        maxColors--;
      }

      // Alpha becomes 255 so colours differing only in alpha merge; zero-alpha pixels are left out
      // unless the size is empty, as they then get no transparent entry.
      colors = source.Where(c => c.A != 0 || size.IsEmpty).Select(c => ArgbColor.FromArgb(255, c.R, c.G, c.B)).Distinct().ToList();

      if (colors.Count <= maxColors)
      {
        return colors.ToArray();
      }

      boxes = new List<List<ArgbColor>> { colors };

      while (boxes.Count < maxColors)
      {
        List<ArgbColor> box;
        Func<ArgbColor, int> channel;
        int index;

        box = boxes.OrderByDescending(this.GetRange).First();

        if (this.GetRange(box) == 0)
        {
          break;
        }

        channel = this.GetWidestChannel(box);
        box.Sort((x, y) => channel(x).CompareTo(channel(y)));
        // Sorting is in place on the chosen box; 5 colours split into 2 and 3.
        index = box.Count / 2;
        boxes.Remove(box);
        boxes.Add(box.GetRange(0, index));
        boxes.Add(box.GetRange(index, box.Count - index));
      }

      // Means are truncated: red values 10 and 13 give 11.
      return boxes.Select(box => ArgbColor.FromArgb(255, (int)box.Average(c => c.R), (int)box.Average(c => c.G), (int)box.Average(c => c.B))).ToArray();
    }

    private int GetRange(List<ArgbColor> box)
    {
      return box.Count < 2 ? 0 : Math.Max(box.Max(c => c.R) - box.Min(c => c.R), Math.Max(box.Max(c => c.G) - box.Min(c => c.G), box.Max(c => c.B) - box.Min(c => c.B)));
    }

    private Func<ArgbColor, int> GetWidestChannel(List<ArgbColor> box)
    {
      int r;
      int g;
      int b;

      r = box.Max(c => c.R) - box.Min(c => c.R);
      g = box.Max(c => c.G) - box.Min(c => c.G);
      b = box.Max(c => c.B) - box.Min(c => c.B);

      // Ties favour red, then green.
      return r >= g && r >= b ? c => c.R : g >= b ? (Func<ArgbColor, int>)(c => c.G) : c => c.B;
    }

    #endregion
  }
}
