namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Plain enum, not flags, so a value names exactly one launch target.
  /// </summary>
  public enum LaunchUriOption {
    Default = 0x0000,
    Internal = 0x0001,
    External = 0x0002,
  }
}
