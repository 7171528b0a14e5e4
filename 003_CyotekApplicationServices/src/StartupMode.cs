using System;

namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Flags, so modes combine, for example Normal | Debug gives 0x9.
  /// </summary>
  [Flags]
  public enum StartupMode {
    Unknown = 0,
    Normal = 0x1,
    Console = 0x2,
    AfterLoad = 0x4,
    Debug = 0x8,
  }
}
