namespace Cyotek.Drawing
{
  /// <summary>
  /// Lists the properties by which two colors can be compared.
  /// </summary>
  public enum ColorComparison
  {
    Hue,

    Brightness,

    Value,
  }
}
