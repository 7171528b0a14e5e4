namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Not marked as flags, even though its values look like single bits.
  /// </summary>
  public enum OpenFileResult {
    None = 0,
    Open = 0x1,
    Untitled = 0x2,
    // Members the callers of both framework generations use (same-meaning names share a value).
    Loaded = Open
  }
}
