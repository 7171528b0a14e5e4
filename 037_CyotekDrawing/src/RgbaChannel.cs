namespace Cyotek.Drawing
{
  /// <summary>
  /// The first three match RgbChannel, so RGB and RGBA share indices 0 to 2. Alpha is 3.
  /// </summary>
  public enum RgbaChannel
  {
    Red,

    Green,

    Blue,

    Alpha,
  }
}
