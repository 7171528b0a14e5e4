namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Defines how the caching layer operates.
  /// </summary>
  public enum ApplicationCacheMode
  {
    /// <summary>
    /// Application caching is enabled.
    /// </summary>
    On = 0,

    /// <summary>
    /// Application caching is disabled.
    /// </summary>
    Off = 1,

    /// <summary>
    /// Application caching is enabled, however cache-specific headers are permitted to control the caching features.
    /// </summary>
    Ignored = 2,
    // Members the callers of both framework generations use (same-meaning names share a value).
    Enabled = On,
    Disabled = Off,
    Offline = 3,
    Refresh = 4
  }
}
