/*
 * Indexes the hue, saturation and lightness channels of an HSL colour, from zero.
 */
namespace Cyotek.Drawing
{
  public enum HslChannel
  {
    Hue = 0,

    Saturation = 1,

    Lightness = 2
  }
}
