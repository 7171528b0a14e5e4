/*
 * Reduction to a user-chosen number of colours: 8-bit depth, so the count comes from the token's
 * MaxColors, with its own editor.
 */
using Cyotek.Drawing.Imaging.Effects.Design;

namespace Cyotek.Drawing.Imaging.Effects
{
  public sealed class DecreaseColorDepthXBitEffect : DecreaseColorDepth8BitEffectBase<DecreaseColorDepthXBitEditor>
  {
    #region Constructors

    public DecreaseColorDepthXBitEffect() 
      : base("Decrease Color Depth - X Colors", ColorDepth.Depth8Bit)
    {
    }


    #endregion
  }
}
