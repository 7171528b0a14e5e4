using System;

namespace Cyotek.ApplicationServices {
  /// <summary>
  /// LayoutPersist is the only bit defined beyond None.
  /// </summary>
  [Flags]
  public enum WindowOptions {
    None = 0,
    LayoutPersist = 0x1,
    // Members the callers of both framework generations use (same-meaning names share a value).
    Persistent = LayoutPersist,
    CanClose = 0x2
  }
}
