/*
 * Names the three channels of a CMY color.
 */
namespace Cyotek.Drawing
{
  public enum CmyChannel
  {
    Cyan,

    Magenta,

    Yellow,
  }
}
