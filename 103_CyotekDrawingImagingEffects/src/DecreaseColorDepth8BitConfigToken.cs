/*
 * Settings for palette-based reduction. MaxColors defaults to 256 and the palette mode defaults to
 * an optimized octree. A custom palette is used when the mode is Custom. The copy constructor
 * gives each clone its own palette array, so replacing entries in one token's array does not touch
 * another's.
 */
using System;
using Cyotek.Drawing.Imaging.ColorReduction;

namespace Cyotek.Drawing.Imaging.Effects
{
  public sealed class DecreaseColorDepth8BitConfigToken : DecreaseColorDepthConfigToken
  {
    #region Constructors

    public DecreaseColorDepth8BitConfigToken()
    {
      this.MaxColors = 256;
      this.PaletteMode = PaletteMode.OptimizedOctree;
    }

    public DecreaseColorDepth8BitConfigToken(DecreaseColorDepth8BitConfigToken copyFrom) : base(copyFrom)
    {
      this.MaxColors = copyFrom.MaxColors;
      this.PaletteMode = copyFrom.PaletteMode;

      // A null palette stays null in the copy rather than becoming an empty array.
      if (copyFrom.Palette != null)
      {
        ArgbColor[] palette;

        palette = new ArgbColor[copyFrom.Palette.Length];

        Array.Copy(copyFrom.Palette, palette, palette.Length);

        this.Palette = palette;
      }
      else
      {
        this.Palette = null;
      }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// This is ignored by the 4-bit effect, which always asks for 16 colours.
    /// </summary>
    public int MaxColors { get; set; }

    public ArgbColor[] Palette { get; set; }

    public PaletteMode PaletteMode { get; set; }

    #endregion

    #region Overridden Methods

    public override EffectConfigToken Clone()
    {
      return new DecreaseColorDepth8BitConfigToken(this);
    }

    #endregion
  }
}
