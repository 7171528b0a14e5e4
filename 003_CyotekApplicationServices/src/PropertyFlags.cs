using System;

namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Valueless is a bit flag and can be combined with later flags.
  /// </summary>
  [Flags]
  public enum PropertyFlags {
    None = 0x0,
    Valueless = 0x1,
  }
}
