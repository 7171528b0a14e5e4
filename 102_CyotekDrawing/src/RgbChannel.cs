/*
 * Indexes red, green and blue channels; values 0 to 2 match channel order.
 */
namespace Cyotek.Drawing
{
  public enum RgbChannel
  {
    Red = 0,

    Green = 1,

    Blue = 2
  }
}
