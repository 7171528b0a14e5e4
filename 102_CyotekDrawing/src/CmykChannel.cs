/*
 * Indexes the cyan, magenta, yellow and key channels of a CMYK colour, from zero.
 */
namespace Cyotek.Drawing
{
  public enum CmykChannel
  {
    Cyan = 0,
    Magenta = 1,
    Yellow = 2,
    Key = 3,
  }
}
