namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Plain enum, not flags, so a value names exactly one launch target.
  /// </summary>
  public enum LaunchUriOption {
    Default = 0x0000,
    Internal = 0x0001,
    External = 0x0002,
    // Members the callers of both framework generations use (same-meaning names share a value).
    ExternalBrowser = External,
    InternalBrowser = Internal,
    None = Default,
    OpenInWorkspace = Internal,
    AutomaticallyAllowAccess = 0x0004,
    RespectUserBrowserOverride = 0x0008
  }
}
