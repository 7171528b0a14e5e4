/*
 * Applies TextImageEffect to an 80x40 white image through EffectTests.Apply, with anti-aliasing
 * off. At least one pure red pixel must appear, every pixel must stay a red-over-white blend, and
 * nothing may change above or to the left of the (20, 10) text origin.
 */
using System.Drawing;
using System.Linq;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging.Effects;
using Xunit;

namespace Drawing.Tests
{
  public class TextEffectTests
  {
    #region Test Methods

    [Fact]
    public void Text_DrawsTheTextInItsColourFromItsPosition()
    {
      ImageData result;
      ArgbColor white;
      ArgbColor red;

      white = ArgbColor.White;
      red = ArgbColor.FromArgb(255, 255, 0, 0);

      using (Font font = new Font(FontFamily.GenericSansSerif, 20, FontStyle.Bold, GraphicsUnit.Pixel))
      {
        result = EffectTests.Apply(new TextImageEffect(), new TextConfigToken { Text = "HI", Font = font, TextColor = Color.Red, AntiAlias = false, X = 20, Y = 10 }, Enumerable.Repeat(white, 80 * 40).ToArray(), 80, 40);
      }

      Assert.Contains(red, result.RawPixelData);
      // red text blended over white (edges may be smoothed): only the green and blue fall, evenly
      Assert.All(result.RawPixelData, c => Assert.True(c.R >= 254 && c.G == c.B));

      for (int y = 0; y < 40; y++)
      {
        for (int x = 0; x < 80; x++)
        {
          // Pixels with x < 20 or y < 10 lie above or left of the text position, so each must
          // still be white.
          if (x < 20 || y < 10)
          {
            Assert.Equal(white, result[x, y]);
          }
        }
      }
    }

    #endregion
  }
}
