using System;

namespace Cyotek.ApplicationServices {
  /// <summary>
  /// IntegratedLabel is a single bit, leaving room for further flags.
  /// </summary>
  [Flags]
  public enum PropertyEditorFlags {
    None = 0,
    IntegratedLabel = 1,
    // Members the callers of both framework generations use (same-meaning names share a value).
    IsSelfLabelled = IntegratedLabel,
    NoLabel = 2,
    IgnoreLabel = NoLabel,
    FullWidth = 4,
    IsReadOnly = 8,
    Nested = 16
  }
}
