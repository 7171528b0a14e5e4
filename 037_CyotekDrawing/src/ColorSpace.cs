namespace Cyotek.Drawing
{
  /// <summary>
  /// None is the zero default. Appending new values keeps existing numbers stable.
  /// </summary>
  public enum ColorSpace
  {
    None,

    Rgb,

    Rgba,

    Cmyk,

    Hsl,

    Hsv,

    Lab,

    Hsla,

    Cmy,
  }
}
