/*
 * Orders colours by GetHue in ascending order. Colours whose hues are exactly equal compare as 0,
 * whatever their other channels.
 */
namespace Cyotek.Drawing
{
  internal sealed class HueComparer : ColorComparer
  {
    #region Public Methods

    public override int Compare(ColorEntry x, ColorEntry y)
    {
      float hue1, hue2;
      int result;

      hue1 = x.GetHue();
      hue2 = y.GetHue();

      if (hue1 < hue2)
      {
        result = -1;
      }
      else if (hue1 > hue2)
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
