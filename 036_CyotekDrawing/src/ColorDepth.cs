/*
 * Colour depths whose value equals bits per pixel; the 16- and 32-bit members carry no
 * Description.
 */
using System.ComponentModel;

namespace Cyotek.Drawing
{
  public enum ColorDepth
  {
    None = 0,

    [Description("Monochrome")]
    Depth1Bit = 1,

    [Description("4 Colors")]
    Depth2Bit = 2,

    [Description("16 Colors")]
    Depth4Bit = 4,

    [Description("256 Colors")]
    Depth8Bit = 8,

    Depth16Bit = 16,

    [Description("Truecolor")]
    Depth24Bit = 24,

    Depth32Bit = 32
  }
}
