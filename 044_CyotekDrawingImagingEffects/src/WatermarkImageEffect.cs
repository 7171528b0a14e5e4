/*
 * Blends an image loaded from a file onto the source pixels and writes the result to the
 * destination, either once at a configured offset or tiled across the render rectangle. Render
 * casts the token, loads and optionally rotates the watermark, flattens it to a pixel array, and
 * hands off to TileImage or RenderWatermark. TileImage simply calls RenderWatermark once per cell.
 * The cancellation token is polled after each pixel and each tile, so work can stop early.
 */
using System;
using System.Drawing;
using System.Threading;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging.Effects.Design;

namespace Cyotek.Drawing.Imaging.Effects
{
  [EffectCategory(EffectCategory.Stylize)]
  [PixelFormatHint(ImagePixelFormat.Format32bppArgb)]
  [Localizable(true)]
  public sealed class WatermarkImageEffect : Effect
  {
    #region Constructors

    public WatermarkImageEffect() : base("Watermark", ResourceManager.MenuIcon, EffectFlags.ConfigurationBitmap)
    {
    }

    #endregion Constructors

    #region Properties

    public override Uri WebsiteUri => new Uri("https://www.imaging-tools.example/");

    #endregion Properties

    #region Methods

    public override IEffectEditor CreateConfigurationEditor()
    {
      return new WatermarkConfigTokenEditor();
    }

    public override EffectConfigToken CreateToken()
    {
      return new WatermarkConfigToken();
    }

    public override void Render(EffectConfigToken token, ImageData src, ImageData dst, Rectangle rect, CancellationToken cancellationToken)
    {
      WatermarkConfigToken config;

      // The token is expected to be the type made by CreateToken, and any other type throws on
      // this cast.
      config = (WatermarkConfigToken)token;

      // With no file name nothing is drawn and dst is left as it was.
      if (!string.IsNullOrEmpty(config.FileName))
      {
        Bitmap watermark;

        watermark = ImageFile.Load(config.FileName);

        try
        {
          int dx;
          int dy;
          int watermarkWidth;
          int watermarkHeight;
          ArgbColor[] watermarkData;
          bool skipTransparent;
          int renderWidth;
          int renderHeight;
          float alpha;

          if (config.Angle != 0)
          {
            Bitmap rotated;

            // The angle becomes 360 minus it, made positive: 90 becomes 270, and 400 becomes 40.
            rotated = watermark.Rotate(Math.Abs(360 - config.Angle));
            // The unrotated bitmap is released here, so the finally block disposes only the
            // rotated copy.
            watermark.Dispose();
            watermark = rotated;
          }

          watermarkData = watermark.GetPixels();

          skipTransparent = config.IgnoreTransparentPixels;

          watermarkWidth = watermark.Width;
          watermarkHeight = watermark.Height;
          // Alpha is a percentage scaled to 0..1, so 50 gives 0.5.
          alpha = config.Alpha / 100f;
          renderWidth = rect.Width;
          renderHeight = rect.Height;

          if (config.Layout == WatermarkLayout.Tile)
          {
            TileImage(src, dst, rect, watermarkHeight, watermarkWidth, watermarkData, skipTransparent, renderWidth, renderHeight, alpha, cancellationToken);
          }
          else
          {
            // Any layout other than Tile draws a single copy at the configured X and Y.
            dx = config.X;
            dy = config.Y;

            RenderWatermark(src, dst, dx, dy, watermarkWidth, watermarkHeight, watermarkData, skipTransparent, renderWidth, renderHeight, alpha, cancellationToken);
          }
        }
        finally
        {
          watermark.Dispose();
        }
      }
    }

    private void TileImage(ImageData src, ImageData dst, Rectangle rect, int dh, int dw, ArgbColor[] watermarkData, bool skipTransparent, int rw, int rh, float alpha, CancellationToken cancellationToken)
    {
      int dx;
      int dy;
      int ny;
      int nx;

      // Counts round up so a partial tile covers the remainder: a height of 250 with 100-pixel
      // tiles gives 3 rows, and RenderWatermark clips the last one.
      ny = (int)Math.Ceiling(rect.Height / (float)dh);
      nx = (int)Math.Ceiling(rect.Width / (float)dw);

      dy = 0;

      for (int j = 0; j < ny; j++)
      {
        dx = 0;

        for (int k = 0; k < nx; k++)
        {
          RenderWatermark(src, dst, dx, dy, dw, dh, watermarkData, skipTransparent, rw, rh, alpha, cancellationToken);

          dx += dw;

          if (cancellationToken.IsCancellationRequested)
          {
            break;
          }
        }

        dy += dh;

        if (cancellationToken.IsCancellationRequested)
        {
          break;
        }
      }
    }

    private void RenderWatermark(ImageData src, ImageData dst, int dx, int dy, int dw, int dh, ArgbColor[] watermarkData, bool skipTransparent, int rw, int rh, float alpha, CancellationToken cancellationToken)
    {
      for (int y = 0; y < dh; y++)
      {
        for (int x = 0; x < dw; x++)
        {
          // Pixels past the render width or height are skipped, which clips tiles and offsets that
          // overrun the area.
          if (dx + x < rw && dy + y < rh)
          {
            int index;

            // Pixels are stored row by row, so with a width of 4 the pixel at x 1, y 2 is index 9.
            index = (y * dw) + x;

            if (index >= 0 && index < watermarkData.Length)
            {
              ArgbColor overlay;

              overlay = watermarkData[index];

              // Fully transparent watermark pixels leave the destination untouched.
              if (overlay.A != 0)
              {
                ArgbColor current;

                current = src[dx + x, dy + y];
                // When skipTransparent is set, transparent source pixels keep whatever dst already
                // holds.
                if (current.A != 0 || !skipTransparent)
                {
                  overlay = current.Mix(overlay, alpha);

                  dst[dx + x, dy + y] = overlay;
                }
              }
            }
          }

          if (cancellationToken.IsCancellationRequested)
          {
            break;
          }
        }

        if (cancellationToken.IsCancellationRequested)
        {
          break;
        }
      }
    }

    #endregion Methods
  }
}
