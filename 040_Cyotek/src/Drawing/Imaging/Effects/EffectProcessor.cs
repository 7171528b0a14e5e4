/*
 * Runs an effect over an image. The Bitmap and Image overloads turn their input into ImageData and
 * pass it to the ImageData overload, which does the work. That overload validates the source and
 * converts it in place to the pixel format named by the effect's PixelFormatHintAttribute when it
 * can. It then clones the source as the destination and calls SetRenderInfo and Render over the
 * whole image.
 */
using System;
using System.Drawing;
using System.Threading;
using Cyotek.Drawing;

namespace Cyotek.Drawing.Imaging.Effects
{
  public class EffectProcessor
  {
    #region  Methods

    public ImageData ApplyEffect(Bitmap image, Effect effect, EffectConfigToken token, CancellationToken cancellationToken)
    {
      if (image == null)
      {
        throw new ArgumentNullException(nameof(image));
      }

      ImageData data;

      data = ImageData.FromBitmap(image);

      return this.ApplyEffect(data, effect, token, cancellationToken);
    }

    public ImageData ApplyEffect(Image image, Effect effect, EffectConfigToken token, CancellationToken cancellationToken)
    {
      if (image == null)
      {
        throw new ArgumentNullException(nameof(image));
      }

      ImageData data;

      // The copy is disposed as soon as FromBitmap has read its pixels into ImageData, and the
      // returned data keeps no reference to it.
      using (Bitmap bitmap = image.Copy())
      {
        data = this.ApplyEffect(bitmap, effect, token, cancellationToken);
      }

      return data;
    }

    public ImageData ApplyEffect(ImageData src, Effect effect, EffectConfigToken token, CancellationToken cancellationToken)
    {
      if (src == null)
      {
        throw new ArgumentNullException(nameof(src));
      }

      if (effect == null)
      {
        throw new ArgumentNullException(nameof(effect));
      }

      src.Validate();

      ImageData result;
      ImagePixelFormat format;

      format = effect.GetType().GetAttributeValue<PixelFormatHintAttribute, ImagePixelFormat>(attribute => attribute.PixelFormat);

      // A hint of Unknown skips conversion, as does any format CanConvert rejects. CanConvert
      // rejects All, 24bpp and the format the source already has.
      if (format != ImagePixelFormat.Unknown && src.CanConvert(format))
      {
        src.Convert(format);
      }

      result = src.Clone();

      effect.SetRenderInfo(token, src, result);
      effect.Render(token, src, result, new Rectangle(Point.Empty, src.Size), cancellationToken);

      // An effect that leaves the destination's size, format or arrays out of step makes this
      // throw InvalidOperationException.
      result.Validate();

      return result;
    }
    
    #endregion
  }
}
