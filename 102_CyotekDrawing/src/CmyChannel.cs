/*
 * Indexes the cyan, magenta and yellow channels of a CMY colour, from zero.
 */
namespace Cyotek.Drawing
{
  public enum CmyChannel
  {
    Cyan = 0,
    Magenta = 1,
    Yellow = 2,
  }
}
