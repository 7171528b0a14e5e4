using System;

namespace Cyotek.ApplicationServices {
  /// <summary>
  /// LayoutPersist is the only bit defined beyond None.
  /// </summary>
  [Flags]
  public enum WindowOptions {
    None = 0,
    LayoutPersist = 0x1,
  }
}
