/*
 * Quantizes a flat mid-grey 32×32 image to a black-and-white palette, once with each of three
 * dithering types and once without dithering. This shows that dithering mixes the two colours
 * while plain nearest-colour mapping picks one.
 */
using System;
using System.Drawing;
using System.Linq;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging.ColorReduction;
using Xunit;

namespace Drawing.Tests
{
  public class ColorReductionTests
  {
    #region Test Methods

    [Theory]
    [InlineData(typeof(FloydSteinbergDithering))]
    [InlineData(typeof(StuckiDithering))]
    [InlineData(typeof(Bayer8))]
    public void Dithering_MixesBlackAndWhiteForMidGrey(Type ditheringType)
    {
      ArgbColor[] pixels;
      ColorQuantizeResult result;
      int white;

      pixels = Enumerable.Repeat(ArgbColor.FromArgb(128, 128, 128), 32 * 32).ToArray();

      result = new EuclideanQuantizer(new[] { ArgbColor.Black, ArgbColor.White }, (IErrorDiffusion)Activator.CreateInstance(ditheringType)).Quantize(pixels, new Size(32, 32));
      // Counts the pixels whose palette index gives white.
      white = result.Data.Count(index => result.Palette[index] == ArgbColor.White);

      // With integer division the range is 409 to 614 of the 1024 pixels: grey 128 lies near
      // halfway, so about half the pixels should be white.
      Assert.InRange(white, 32 * 32 * 4 / 10, 32 * 32 * 6 / 10);
      // Without dithering, grey 128 is 127 away from white and 128 away from black, so every pixel
      // takes index 1, which is white in this palette.
      Assert.All(new EuclideanQuantizer(new[] { ArgbColor.Black, ArgbColor.White }, null).Quantize(pixels, new Size(32, 32)).Data, index => Assert.Equal(1, index));
    }

    #endregion
  }
}
