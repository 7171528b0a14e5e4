namespace Cyotek.ApplicationServices {
  /// <summary>
  /// None is zero, so an unset direction means no navigation.
  /// </summary>
  public enum NavigationDirection {
    None = 0,
    Home = 1,
    Back = 2,
    Forward = 3,
    // Members the callers of both framework generations use (same-meaning names share a value).
    Current = 4,
    Previous = Back,
    Next = Forward
  }
}
