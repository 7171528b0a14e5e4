/*
 * Shared rendering for the palette-based reductions; subclasses supply only a display name, a
 * colour depth and the editor type through TEditor. Render builds a EuclideanQuantizer with the
 * token's dithering. It uses either no palette or the token's custom palette, depending on the
 * palette mode. The whole source image is quantized into palette indices and a palette. These are
 * loaded into dst over rect, and dst is then converted to 24 bits per pixel.
 */
using System.Drawing;
using Cyotek.Drawing.Imaging.ColorReduction;

namespace Cyotek.Drawing.Imaging.Effects
{
  [PixelFormatHint(ImagePixelFormat.Format32bppArgb)]
  [Localizable(true)]
  public abstract class DecreaseColorDepth8BitEffectBase<TEditor> : ColorReductionEffect where TEditor : IEffectEditor, new()
  {
    #region Constructors

    protected DecreaseColorDepth8BitEffectBase(string displayName, ColorDepth colorDepth)
      : base(displayName)
    {
      _colorDepth = colorDepth;
    }

    #endregion

    #region Public Methods

    public override IEffectEditor CreateConfigurationEditor()
    {
      return new TEditor();
    }

    public override EffectConfigToken CreateToken()
    {
      return new DecreaseColorDepth8BitConfigToken();
    }

    public override void Render(EffectConfigToken token, ImageData src, ImageData dst, Rectangle rect, System.Threading.CancellationToken cancellationToken)
    {
      DecreaseColorDepth8BitConfigToken config;
      IErrorDiffusion errorDiffusion;
      ColorQuantizer quantizer;
      ColorQuantizeResult result;
      byte[] data;
      ArgbColor[] palette;

      config = (DecreaseColorDepth8BitConfigToken)token;
      errorDiffusion = this.GetDithering(config);

      switch (config.PaletteMode)
      {
        case PaletteMode.OptimizedOctree:
          quantizer = new EuclideanQuantizer(errorDiffusion);

          break;
        case PaletteMode.Custom:
          quantizer = new EuclideanQuantizer(config.Palette, errorDiffusion);

          break;
        default:
          // Palette modes other than the two handled above are rejected.
          throw new System.ArgumentOutOfRangeException();
      }

      // At 4-bit depth the colour count is fixed at 16; at any other depth it comes from the
      // token's MaxColors. The whole source size is quantized, even when rect covers only part of
      // the image.
      result = quantizer.Quantize(src.RawPixelData, src.Size, _colorDepth, _colorDepth == ColorDepth.Depth4Bit ? 16 : config.MaxColors);
      data = result.Data.ToArray();
      palette = result.Palette.ToArray();

      dst.LoadMap(palette, data, rect);
      dst.Convert(ImagePixelFormat.Format24bppRgb, true);
    }

    #endregion

    #region Fields

    /// <summary>
    /// This depth chooses both the quantizer's depth and whether MaxColors is honoured.
    /// </summary>
    private readonly ColorDepth _colorDepth;

    #endregion
  }
}
