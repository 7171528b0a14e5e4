/*
 * Packs the 8-bit channels into one integer and sorts it descending. For example, red (255,0,0)
 * packs to 0xFF0000 = 16711680 and sorts before every colour with a lower red value.
 */
namespace Cyotek.Drawing
{
  internal sealed class ValueComparer : ColorComparer
  {
    #region Public Methods

    public override int Compare(ColorEntry x, ColorEntry y)
    {
      int value1, value2, result;

      value1 = (x.GetRgb32(RgbaChannel.Red) << 16) | (x.GetRgb32(RgbaChannel.Green) << 8) | x.GetRgb32(RgbaChannel.Blue);
      value2 = (y.GetRgb32(RgbaChannel.Red) << 16) | (y.GetRgb32(RgbaChannel.Green) << 8) | y.GetRgb32(RgbaChannel.Blue);

      if (value1 > value2)
      {
        result = -1;
      }
      else if (value1 < value2)
      {
        result = 1;
      }
      else
      {
        result = 0;
      }

      return result;
    }

    #endregion Public Methods
  }
}
