using System;

namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Valueless is a bit flag and can be combined with later flags.
  /// </summary>
  [Flags]
  public enum PropertyFlags {
    None = 0x0,
    Valueless = 0x1,
    // Members the callers of both framework generations use (same-meaning names share a value).
    DoNotPersist = 0x2,
    HideEditor = 0x4,
    PreventAutoDirty = 0x8,
    SpanColumns = 0x10
  }
}
