/*
 * Image effect that pixellates the sprite's original image, using the block size from
 * PixellateSettings. It returns null when the settings are some other type or the sprite has no
 * original image.
 */
using System;
using System.Drawing;
using Cyotek.Drawing;

namespace Cyotek.Spriter.Effects
{
  public sealed class PixellateImageEffect : EffectBase
  {
    #region  Constructors

    public PixellateImageEffect()
    {
      this.SmallNameName = Resources.Effect_Pixellate_SmallName;
    }

    #endregion

    #region  Properties

    public override EffectType EffectType => EffectType.Image;

    public override string Name => Resources.Effect_Pixellate_Name;

    public override Type SettingsType => typeof(PixellateSettings);

    #endregion

    #region  Methods

    public override Image ProcessImage(SpriteImage image, object settings)
    {
      Image result = null;

      if (settings is PixellateSettings pn)
      {
        int size = pn.PixelSize;

        // The cast requires GetOriginalImage to return a Bitmap or null; any other Image type
        // throws InvalidCastException. The source is disposed after Pixelate returns.
        using (System.Drawing.Bitmap originalImage = (Bitmap)image.GetOriginalImage())
        {
          if (originalImage != null)
            result = ImageExtensions.Pixelate(originalImage, size);
        }
      }

      return result;
    }

    #endregion
  }
}
