namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Default is zero, so an unset field falls back to the default layout.
  /// </summary>
  public enum PropertyTextLayoutHint {
    Default = 0,
    Above = 1,
    Left = 2,
    Right = 3,
    // Members the callers of both framework generations use (same-meaning names share a value).
    Full = 4
  }
}
