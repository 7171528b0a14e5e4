/*
 * Applies imaging effects to animation frames in three steps. Configure optionally asks the user
 * for settings. Run copies a frame's pixels into an ImageData and passes it through an
 * EffectProcessor. Apply(frame, ImageData) writes the result back onto the frame. The multi-frame
 * Apply configures once and reuses that one token for every frame, so all frames get the same
 * settings, while the simpler overloads start from a null token.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging.Effects;
using Cyotek.Drawing.Imaging.Effects.Hosting;
using ColorDepth = Cyotek.Drawing.ColorDepth;

namespace Cyotek.GifAnimator
{
  public static class EffectRunner
  {
    #region Methods

    public static bool Apply(Effect effect, IAnimationFrame frame)
    {
      return EffectRunner.Apply(effect, new[] { frame });
    }

    public static bool Apply(Effect effect, IAnimationFrame[] frames)
    {
      EffectConfigToken token = null;

      return EffectRunner.Apply(effect, frames, ref token);
    }

    public static void Apply(IAnimationFrame frame, ImageData dstArgs)
    {
      // Frames that support observation have their updates locked until the finally block disposes
      // the deferment, so the several property writes below happen under one lock.
      IDeferredObservable deferment = (frame as IObservableObject)?.LockUpdates();

      try
      {
        // When the effect produced a Bitmap, its pixels are copied into dstArgs and the Bitmap
        // reference is cleared, so the code below reads the pixel arrays instead.
        if (dstArgs.Bitmap != null)
        {
          dstArgs.LoadFrom(dstArgs.Bitmap);
          dstArgs.Bitmap = null;
        }

        if (dstArgs.Format != dstArgs.OriginalFormat)
        {
          if (dstArgs.CanConvert(dstArgs.OriginalFormat))
          {
            dstArgs.Convert(dstArgs.OriginalFormat);
          }
        }

        switch (dstArgs.Format)
        {
          case ImagePixelFormat.Format8bppIndexed:
            frame.Size = dstArgs.Size;

            // If the result's palette differs from the palette the frame currently uses, the frame
            // takes the result's palette as its own and stops using the global one; an unchanged
            // palette leaves this choice alone.
            if ((frame.UseGlobalPalette && frame.Owner.Palette != dstArgs.Palette) || (!frame.UseGlobalPalette && frame.Palette != dstArgs.Palette))
            {
              frame.Palette = dstArgs.Palette;
              frame.UseGlobalPalette = false;
            }

            frame.IndexedPixelData = dstArgs.IndexedPixelData;
            frame.TransparentColorIndex = dstArgs.TransparentIndex;

            break;
          case ImagePixelFormat.Format32bppArgb:
            frame.Size = dstArgs.Size;
            // 32-bit output is stored with transparency switched off. Any format other than these
            // two leaves the frame untouched.
            frame.IsTransparent = false;
            frame.RawPixelData = dstArgs.RawPixelData;
            break;
        }
      }
      finally
      {
        if (deferment != null)
        {
          deferment.Dispose();
        }
      }
    }

    public static bool Apply(Effect effect, IAnimationFrame[] frames, ref EffectConfigToken token)
    {
      Boolean configured;

      // Only the first frame is used for the configuration preview, so an empty array throws here.
      configured = EffectRunner.Configure(effect, frames[0], ref token);

      if (configured)
      {
        foreach (IAnimationFrame frame in frames)
        {
          ImageData dstArgs;

          dstArgs = EffectRunner.Run(effect, frame, token);
          EffectRunner.Apply(frame, dstArgs);
        }
      }

      return configured;
    }

    public static void Apply(Effect effect, IAnimationFrame frame, EffectConfigToken token)
    {
      ImageData dstArgs;

      dstArgs = EffectRunner.Run(effect, frame, token);

      EffectRunner.Apply(frame, dstArgs);
    }

    /// <summary>
    /// A dialog appears only for a configurable effect when no token has been supplied yet.
    /// Cancelling the dialog returns false and leaves the token null. A non-configurable effect, or
    /// a token that is already supplied, returns true without changing the token.
    /// </summary>
    public static bool Configure(Effect effect, IAnimationFrame frame, ref EffectConfigToken token)
    {
      Boolean configured;

      bool configurable = (effect.Flags & EffectFlags.Configurable) != 0;

      if (configurable && token == null)
      {
        DialogResult result;
        Image image;

        image = frame.GetImage();

        try
        {
          using (EffectConfigurationDialog dialog = new EffectConfigurationDialog())
          {
            dialog.Effect = effect;
            dialog.PreviewImage = image;

            result = dialog.ShowDialog();

            configured = result == DialogResult.OK;
            token = configured ? dialog.EffectToken : null;
          }
        }
        finally
        {
          if (image != null)
          {
            image.Dispose();
          }
        }
      }
      else
      {
        configured = true;
      }

      return configured;
    }

    public static ImageData Run(Effect effect, IAnimationFrame frame, EffectConfigToken token)
    {
      ImageData imageData;

      imageData = new ImageData
      {
        Size = frame.Size
      };

      switch (frame.ColorDepth)
      {
        case ColorDepth.Depth8Bit:
          imageData.Format = ImagePixelFormat.Format8bppIndexed;
          imageData.IndexedPixelData = frame.IndexedPixelData;
          imageData.Palette = frame.UseGlobalPalette ? frame.Owner.Palette : frame.Palette;
          // A value of -1 means no transparent colour, for example when IsTransparent is false.
          imageData.TransparentIndex = frame.IsTransparent ? frame.TransparentColorIndex : -1;
          break;
        case ColorDepth.Depth32Bit:
          imageData.Format = ImagePixelFormat.Format32bppArgb;
          imageData.RawPixelData = frame.RawPixelData;
          break;
        default:
          throw new ArgumentException("Unsupported color depth", nameof(frame));
      }

      var hintAttribute = effect.GetType().GetAttributeValue<PixelFormatHintAttribute, ImagePixelFormat>(e => e.PixelFormat, 0);
      // A zero result means the effect class carries no pixel format hint.
      if (hintAttribute != 0)
      {
        if (imageData.CanConvert(hintAttribute))
        {
          imageData.Convert(ImagePixelFormat.Format32bppArgb);
        }
      }

      ImageData dstArgs = new EffectProcessor().ApplyEffect(imageData, effect, token, CancellationToken.None);
      dstArgs.Validate();

      return dstArgs;
    }

    #endregion
  }
}
