using System;

namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Each option is a distinct bit, so Normal, Copy and Update combine freely.
  /// </summary>
  [Flags]
  public enum SaveOption {
    None = 0x0000,
    Normal = 0x0001,
    Copy = 0x0002,
    Update = 0x0004,
  }
}
