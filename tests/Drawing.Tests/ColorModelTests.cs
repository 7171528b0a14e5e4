/*
 * Converts orange into each colour space and back, and checks that the ARGB value comes out the
 * same, the name survives CMYK, and RGBA keeps its alpha. It also checks known values: pure blue
 * in HSL and red given in CMYK.
 */
using System.Drawing;
using Cyotek.Drawing;
using Xunit;

namespace Drawing.Tests
{
  public class ColorModelTests
  {
    #region Test Methods

    [Fact]
    public void Conversions_RoundTripThroughEachColourSpace()
    {
      Rgb8Color source;

      // The green value of 128 sits between the extremes, so any rounding loss in a conversion
      // would show as a different ARGB value.
      source = new Rgb8Color("Orange", 255, 128, 0);

      Assert.Equal(source.ToArgb(), new HslColor(source).ToArgb());
      Assert.Equal(source.ToArgb(), new Hsl360Color(source).ToArgb());
      Assert.Equal(source.ToArgb(), new CmykColor(source).ToArgb());
      Assert.Equal(source.ToArgb(), new CmyColor(source).ToArgb());
      Assert.Equal(source.ToArgb(), new Rgb16Color(source).ToArgb());
      // The 16-bit CMYK value is built from the 8-bit one and turned back into CmykColor before it
      // is compared.
      Assert.Equal(source.ToArgb(), new Cmyk16Color(new CmykColor(source)).ToCmykColor().ToArgb());
      Assert.Equal("Orange", new CmykColor(source).ToRgb8Color().Name);
      Assert.Equal(Color.FromArgb(128, 255, 128, 0), new Rgba8Color(source.R, source.G, source.B, 128).ToColor());
    }

    [Fact]
    public void Conversions_KnownValues()
    {
      HslColor hsl;
      CmykColor cmyk;

      hsl = new HslColor(Color.FromArgb(0, 0, 255));
      cmyk = new CmykColor(255, 0, 0);

      // Blue has a hue of 240 degrees, stored as the fraction 240/360, with S 1 and L 0.5. The
      // values are compared to 3 decimal places to allow for float rounding.
      Assert.Equal(240f / 360, hsl.H, 3);
      Assert.Equal(1f, hsl.S, 3);
      Assert.Equal(0.5f, hsl.L, 3);
      // The arguments 255, 0, 0 give red, which is C 0, M 1, Y 1, K 0, and CmykToRgb8 turns those
      // values back into red.
      Assert.Equal(new[] { 0f, 1f, 1f, 0f }, new[] { cmyk.C, cmyk.M, cmyk.Y, cmyk.K });
      Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), ColorConvert.CmykToRgb8(0, 1, 1, 0).ToArgb());
    }

    #endregion
  }
}
