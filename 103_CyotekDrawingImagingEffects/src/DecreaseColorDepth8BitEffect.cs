/*
 * 256-colour reduction: the shared quantizing effect at 8-bit depth, with its own editor and name.
 */
using Cyotek.Drawing.Imaging.Effects.Design;

namespace Cyotek.Drawing.Imaging.Effects
{
  public sealed class DecreaseColorDepth8BitEffect : DecreaseColorDepth8BitEffectBase<DecreaseColorDepth8BitEditor>
  {
    #region Constructors

    public DecreaseColorDepth8BitEffect() 
      : base("Decrease Color Depth - 256 Colors", ColorDepth.Depth8Bit)
    {
    }


    #endregion
  }
}
