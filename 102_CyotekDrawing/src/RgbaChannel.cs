/*
 * Indexes red, green, blue and alpha channels as 0 to 3.
 */
namespace Cyotek.Drawing
{
  public enum RgbaChannel
  {
    Red = 0,

    Green = 1,

    Blue = 2,

    Alpha = 3
  }
}
