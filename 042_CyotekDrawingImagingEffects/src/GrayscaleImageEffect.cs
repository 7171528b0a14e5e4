/*
 * Writes a gray version of each source pixel inside the rectangle to the same place in the
 * destination, keeping its alpha, and stops early when cancellation is requested.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using Cyotek.Drawing;

namespace Cyotek.Drawing.Imaging.Effects
{
  [EffectCategory(EffectCategory.ColorAdjustment)]
  [PixelFormatHint(ImagePixelFormat.Format32bppArgb)]
  [Localizable(true)]
  public sealed class GrayscaleImageEffect : Effect
  {
    #region Constructors

    public GrayscaleImageEffect()
      : base("Grayscale", ResourceManager.MenuIcon)
    {
    }

    #endregion

    #region Properties

    public override Uri WebsiteUri
    {
      get { return new Uri("https://www.effects.example/"); }
    }

    #endregion

    #region Methods

    #region Render

    public override void Render(EffectConfigToken token, ImageData src, ImageData dst, Rectangle rect,
                                CancellationToken cancellationToken)
    {
      for (int y = rect.Top; y < rect.Bottom; y++)
      {
        for (int x = rect.Left; x < rect.Right; x++)
        {
          ArgbColor color;
          byte gray;

          color = src[x, y];
          // The weights add up to 1, so white stays at 255; for example R=100, G=200, B=50 gives
          // 30+100+10 = 140, and the cast drops any fraction.
          gray = (byte)(0.3 * color.R + 0.5 * color.G + 0.2 * color.B);

          dst[x, y] = ArgbColor.FromArgb(color.A, gray, gray, gray);

          if (cancellationToken.IsCancellationRequested)
          {
            break;
          }
        }

        // The inner break only ends the current row, so this check stops the outer loop; the
        // remaining destination pixels are left unwritten.
        if (cancellationToken.IsCancellationRequested)
        {
          break;
        }
      }
    }

    #endregion

    #endregion
  }
}
