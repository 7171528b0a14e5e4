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
    // Members the callers of both framework generations use (same-meaning names share a value).
    Save = Normal,
    SaveAs = 0x0008,
    SaveCopyAs = Copy | SaveAs,
    Export = 0x0010,
    CopyIfAlreadyExists = 0x0020,
    SkipRecentFiles = 0x0040,
    AllCommands = Normal | Copy | SaveAs
  }
}
