namespace Cyotek.Drawing
{
  /// <summary>
  /// Channel order for HSL colours, used as channel indices.
  /// </summary>
  public enum HslChannel
  {
    Hue,

    Saturation,

    Lightness,
  }
}
