namespace Cyotek.Drawing
{
  /// <summary>
  /// Channel order for HSLA colours; Alpha is index 3.
  /// </summary>
  public enum HslaChannel
  {
    Hue,

    Saturation,

    Lightness,

    Alpha,
  }
}
