namespace Cyotek.Drawing
{
  /// <summary>
  /// The values are channel indices and must match definition order: R 0, G 1, B 2.
  /// </summary>
  public enum RgbChannel
  {
    Red,

    Green,

    Blue,
  }
}
