/*
 * Sixteen-colour reduction: the shared quantizing effect at 4-bit depth, which caps the palette at
 * 16 colours.
 */
using Cyotek.Drawing.Imaging.Effects.Design;

namespace Cyotek.Drawing.Imaging.Effects
{
  public sealed class DecreaseColorDepth4BitEffect :DecreaseColorDepth8BitEffectBase<DecreaseColorDepth4BitEditor>
  {
    #region Constructors

    public DecreaseColorDepth4BitEffect() 
      : base("Decrease Color Depth - 16 Colors", ColorDepth.Depth4Bit)
    {
    }

    #endregion
  }
}
