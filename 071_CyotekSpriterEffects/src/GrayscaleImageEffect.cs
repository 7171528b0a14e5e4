/*
 * Image effect that loads the sprite's original image and returns a grayscale image made from it.
 * It returns null when there is no original image, and it never reads the settings argument.
 */
using Cyotek.Drawing;

namespace Cyotek.Spriter.Effects
{
  public sealed class GrayscaleImageEffect : EffectBase
  {
    #region  Constructors

    public GrayscaleImageEffect()
    {
      this.SmallNameName = Resources.Effect_GrayScale_SmallName;
    }

    #endregion

    #region  Properties

    public override EffectType EffectType => EffectType.Image;

    public override string Name => Resources.Effect_Grayscale_Name;

    #endregion

    #region  Methods

    public override System.Drawing.Image ProcessImage(SpriteImage image, object settings)
    {
      System.Drawing.Image result = null;

      // The original is disposed when this block ends, so the returned image must be separate from
      // it.
      using (System.Drawing.Image originalImage = image.GetOriginalImage())
      {
        if (originalImage != null)
          result = ImageExtensions.Grayscale(originalImage);
      }

      return result;
    }

    #endregion
  }
}
