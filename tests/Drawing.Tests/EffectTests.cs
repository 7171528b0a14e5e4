/*
 * Runs image effects through EffectProcessor on small synthetic images and checks each output
 * pixel or the colours used. The effects covered are grayscale weights, watermark placement and
 * tiling, the 1-bit threshold, and colour limits by depth or palette. Apply turns a pixel array
 * into a bitmap and applies an effect with its token. CreateGradient provides varied test pixels.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging.ColorReduction;
using Cyotek.Drawing.Imaging.Effects;
using Xunit;
using ReductionMethod = Cyotek.Drawing.Imaging.Effects.ReductionMethod;

namespace Drawing.Tests
{
  public class EffectTests
  {
    #region Test Methods

    [Fact]
    public void Grayscale_TurnsEachPixelGreyKeepingAlpha()
    {
      ImageData result;
      ArgbColor[] source;

      source = CreateGradient(8, 8);
      result = Apply(new GrayscaleImageEffect(), null, source, 8, 8);

      for (int i = 0; i < source.Length; i++)
      {
        byte grey;

        // The expected grey uses weights 0.3, 0.5 and 0.2, truncated by the byte cast, with alpha
        // taken from the source. For example, R 255, G 0, B 0 gives 76.5, which becomes 76.
        grey = (byte)(0.3 * source[i].R + 0.5 * source[i].G + 0.2 * source[i].B);
        Assert.Equal(ArgbColor.FromArgb(source[i].A, grey, grey, grey), result.RawPixelData[i]);
      }
    }

    [Fact]
    public void Watermark_DrawsTheImageFileAtItsPositionOrTiled()
    {
      string fileName;

      fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");

      try
      {
        ImageData placed;
        ImageData tiled;
        ArgbColor[] source;
        ArgbColor red;

        // Saves a 2×2 all-red watermark as a temp PNG, which the finally block deletes.
        using (Bitmap watermark = new Bitmap(2, 2, PixelFormat.Format32bppArgb))
        {
          using (Graphics g = Graphics.FromImage(watermark))
          {
            g.Clear(Color.Red);
          }

          watermark.Save(fileName, ImageFormat.Png);
        }

        red = ArgbColor.FromArgb(255, 255, 0, 0);
        source = Enumerable.Repeat(ArgbColor.FromArgb(255, 0, 0, 255), 30).ToArray();
        // X 2, Y 1 places the watermark at columns 2–3 and rows 1–2 of a 6×5 blue image. In Tile
        // layout every pixel must end up red, including the clipped edge tiles, since 5 rows is
        // not a multiple of 2.
        placed = Apply(new WatermarkImageEffect(), new WatermarkConfigToken { FileName = fileName, X = 2, Y = 1 }, source, 6, 5);
        tiled = Apply(new WatermarkImageEffect(), new WatermarkConfigToken { FileName = fileName, Layout = WatermarkLayout.Tile }, source, 6, 5);

        for (int y = 0; y < 5; y++)
        {
          for (int x = 0; x < 6; x++)
          {
            Assert.Equal(x >= 2 && x < 4 && y >= 1 && y < 3 ? red : source[0], placed[x, y]);
          }
        }

        Assert.All(tiled.RawPixelData, c => Assert.Equal(red, c));
      }
      finally
      {
        File.Delete(fileName);
      }
    }

    [Fact]
    public void DecreaseColorDepth1Bit_SplitsAtTheThresholdIntoBlackAndWhite()
    {
      ImageData result;
      ArgbColor[] source;

      source = CreateGradient(16, 16);
      // The red channel is thresholded at 100. In a 16-wide gradient, column x has R = x*255/15 =
      // 17x. Columns 0–5 (R up to 85) become black, and column 6 (R 102) onward becomes white.
      result = Apply(new DecreaseColorDepth1BitEffect(), new DecreaseColorDepth1BitConfigToken { Threshold = 100, PaletteComponent = PaletteComponent.RedChannel, ReductionMethod = ReductionMethod.NearestColor }, source, 16, 16);

      for (int i = 0; i < source.Length; i++)
      {
        Assert.Equal(source[i].R < 100 ? ArgbColor.Black : ArgbColor.White, result.RawPixelData[i]);
      }
    }

    [Fact]
    public void DecreaseColorDepth_LimitsTheColoursToTheDepthOrPalette()
    {
      ArgbColor[] source;
      ArgbColor[] palette;
      ImageData result;

      source = CreateGradient(32, 32);
      palette = new[] { ArgbColor.Black, ArgbColor.White, ArgbColor.FromArgb(255, 255, 0, 0) };

      // The 4-bit effect with default settings must leave between 2 and 16 distinct colours. The
      // 8-bit effect must leave more than 16 but no more than 256, all fully opaque.
      result = Apply(new DecreaseColorDepth4BitEffect(), new DecreaseColorDepth8BitConfigToken(), source, 32, 32);
      Assert.InRange(result.RawPixelData.Distinct().Count(), 2, 16);

      result = Apply(new DecreaseColorDepth8BitEffect(), new DecreaseColorDepth8BitConfigToken(), source, 32, 32);
      Assert.InRange(result.RawPixelData.Distinct().Count(), 17, 256);
      Assert.All(result.RawPixelData, c => Assert.Equal(255, c.A));

      // With MaxColors 5 and nearest-colour mapping, at most five distinct colours may remain.
      result = Apply(new DecreaseColorDepthXBitEffect(), new DecreaseColorDepth8BitConfigToken { MaxColors = 5, ReductionMethod = ReductionMethod.NearestColor }, source, 32, 32);
      Assert.InRange(result.RawPixelData.Distinct().Count(), 2, 5);

      // With a custom palette, every output pixel must be one of the three palette entries.
      result = Apply(new DecreaseColorDepth8BitEffect(), new DecreaseColorDepth8BitConfigToken { PaletteMode = PaletteMode.Custom, Palette = palette }, source, 32, 32);
      Assert.All(result.RawPixelData, c => Assert.Contains(c, palette));

      result = Apply(new DecreaseColorDepthGrayscaleEffect(), null, source, 32, 32);
      Assert.All(result.RawPixelData, c => Assert.True(c.R == c.G && c.G == c.B));
      // More than two distinct greys shows the result is a greyscale image and not just black and
      // white.
      Assert.True(result.RawPixelData.Distinct().Count() > 2);
    }

    #endregion

    #region Helpers

    internal static ImageData Apply(Effect effect, EffectConfigToken token, ArgbColor[] pixels, int width, int height)
    {
      // The pixels are cloned before conversion, so the caller's array is left as it was for the
      // assertions.
      using (Bitmap bitmap = ((ArgbColor[])pixels.Clone()).ToBitmap(new Size(width, height)))
      {
        return new EffectProcessor().ApplyEffect(bitmap, effect, token, CancellationToken.None);
      }
    }

    private static ArgbColor[] CreateGradient(int width, int height)
    {
      // R rises across the columns from 0 to 255 and G rises down the rows, while B = (i*37) % 256
      // varies from pixel to pixel. For width 8, column 7 gives 7*255/7 = 255. Width and height
      // must both be above 1, because the code divides by width − 1 and height − 1.
      return Enumerable.Range(0, width * height).Select(i => ArgbColor.FromArgb(255, i % width * 255 / (width - 1), i / width * 255 / (height - 1), (i * 37) % 256)).ToArray();
    }

    #endregion
  }
}
