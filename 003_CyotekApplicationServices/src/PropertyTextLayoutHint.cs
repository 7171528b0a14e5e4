namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Default is zero, so an unset field falls back to the default layout.
  /// </summary>
  public enum PropertyTextLayoutHint {
    Default = 0,
    Above = 1,
    Left = 2,
    Right = 3,
  }
}
