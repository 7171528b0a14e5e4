/*
 * Names the colour models a ColorDefinition can be tied to, with None, zero, for no model.
 */
using System.Diagnostics.CodeAnalysis;

namespace Cyotek.Drawing
{
  public enum ColorSpace
  {
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "none")]
    None = 0,

    Rgb,

    Rgba,

    Cmyk,

    Hsl,

    Hsv,

    Lab,

    Hsla,

    Cmy
  }
}
