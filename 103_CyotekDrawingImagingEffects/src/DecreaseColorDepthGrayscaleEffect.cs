/*
 * Maps an image onto a grey palette through GreyscaleQuantizer. It ignores the configuration token
 * and the cancellation token. The resulting indices and palette are loaded into dst over rect, and
 * dst is then converted to 24 bits per pixel.
 */
using System.Drawing;
using System.Threading;
using Cyotek.Drawing.Imaging.ColorReduction;

namespace Cyotek.Drawing.Imaging.Effects
{
  [PixelFormatHint(ImagePixelFormat.Format32bppArgb)]
  [Localizable(true)]
  public class DecreaseColorDepthGrayscaleEffect : Effect
  {
    #region Constructors

    public DecreaseColorDepthGrayscaleEffect()
    {
    }

    #endregion

    #region Public Methods

    public override void Render(EffectConfigToken token, ImageData src, ImageData dst, Rectangle rect, System.Threading.CancellationToken cancellationToken)
    {
      GreyscaleQuantizer quantizer;
      ColorQuantizeResult result;
      byte[] data;
      ArgbColor[] palette;

      quantizer = new GreyscaleQuantizer();
      // The whole source image is quantized, even when rect covers only part of it.
      result = quantizer.Quantize(src.RawPixelData, src.Size);
      data = result.Data.ToArray();
      palette = result.Palette.ToArray();

      dst.LoadMap(palette, data, rect);
      dst.Convert(ImagePixelFormat.Format24bppRgb, true);
    }

    #endregion
  }
}
