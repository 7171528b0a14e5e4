using System;

namespace Cyotek.ApplicationServices {
  /// <summary>
  /// IntegratedLabel is a single bit, leaving room for further flags.
  /// </summary>
  [Flags]
  public enum PropertyEditorFlags {
    None = 0,
    IntegratedLabel = 1,
  }
}
