/*
 * Indexes hue, saturation, lightness and alpha channels of an HSLA colour, from zero.
 */
namespace Cyotek.Drawing
{
  public enum HslaChannel
  {
    Hue = 0,

    Saturation = 1,

    Lightness = 2,

    Alpha = 3
  }
}
