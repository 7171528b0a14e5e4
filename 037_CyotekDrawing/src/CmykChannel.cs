/*
 * Names the four channels of a CMYK color, with Key as the fourth.
 */
namespace Cyotek.Drawing
{
  public enum CmykChannel
  {
    Cyan,

    Magenta,

    Yellow,

    Key,
  }
}
