/*
 * Reduces an image to black and white. For each pixel inside rect, one byte is taken from the
 * token's chosen source, either the weighted grey value or a single channel. That byte is compared
 * with the threshold to pick black or white, and the result is written to dst. When the token
 * yields an error diffusion, it receives the source's raw pixel array, the original and chosen
 * colours, the position and the image size. Finally dst is converted to 24 bits per pixel.
 */
using System;
using System.Drawing;
using Cyotek.Drawing.Imaging.ColorReduction;
using Cyotek.Drawing.Imaging.Effects.Design;

namespace Cyotek.Drawing.Imaging.Effects
{
  [PixelFormatHint(ImagePixelFormat.Format32bppArgb)]
  [Localizable(true)]
  public sealed class DecreaseColorDepth1BitEffect : ColorReductionEffect
  
  {
    #region Constructors

    public DecreaseColorDepth1BitEffect()
      : base("Decrease Color Depth - 2 Colors")
    {
    }

    #endregion

    #region Public Methods

    public override IEffectEditor CreateConfigurationEditor()
    {
      return new DecreaseColorDepth1BitEditor();
    }

    public override EffectConfigToken CreateToken()
    {
      return new DecreaseColorDepth1BitConfigToken();
    }

    public override void Render(EffectConfigToken token, ImageData src, ImageData dst, Rectangle rect, System.Threading.CancellationToken cancellationToken)
    {
      DecreaseColorDepth1BitConfigToken configuration;
      byte threshold;
      IErrorDiffusion errorDiffusion;
      int width;
      int height;
      PaletteComponent paletteComponent;
      ArgbColor[] buffer;

      configuration = (DecreaseColorDepth1BitConfigToken)token;
      threshold = configuration.Threshold;
      paletteComponent = configuration.PaletteComponent;
      width = src.Width;
      height = src.Height;
      // This array is passed to the error diffusion on each pixel.
      buffer = src.RawPixelData;
      errorDiffusion = this.GetDithering(configuration);

      // Pixels are visited row by row, left to right, and only within rect.
      for (int y = rect.Top; y < rect.Bottom; y++)
      {
        for (int x = rect.Left; x < rect.Right; x++)
        {
          ArgbColor original;
          ArgbColor quantized;
          byte component;

          original = src[x, y];

          switch (paletteComponent)
          {
            case PaletteComponent.GrayValues:
              // The weights favour green; for example, pure red (255, 0, 0) gives 76.2, truncated
              // to 76, which is below 127 and so becomes black.
              component = (byte)(0.299 * original.R + 0.587 * original.G + 0.114 * original.B);
              break;
            case PaletteComponent.RedChannel:
              component = original.R;
              break;
            case PaletteComponent.GreenChannel:
              component = original.G;
              break;
            case PaletteComponent.BlueChannel:
              component = original.B;
              break;
            default:
              // Any other palette component value is rejected.
              throw new ArgumentOutOfRangeException();
          }

          // A value equal to the threshold becomes white, so a threshold of 0 turns every pixel
          // white.
          quantized = component < threshold ? ArgbColor.Black : ArgbColor.White;

          dst[x, y] = quantized;

          // A null diffusion leaves the output as plain thresholding.
          if (errorDiffusion != null)
          {
            errorDiffusion.Diffuse(buffer, original, quantized, x, y, width, height);
          }
        }
      }

      dst.Convert(ImagePixelFormat.Format24bppRgb, true);
    }

    #endregion
  }
}
