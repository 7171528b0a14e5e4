using System;

namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Byte-backed, so at most eight flags fit; five bits are used so far.
  /// </summary>
  [Flags]
  public enum VisualComponentState : byte {
    None = 0,
    Enabled = 0x1,
    Visible = 0x2,
    Checked = 0x4,
    Default = 0x8,
    Text = 0x10,
    // Members the callers of both framework generations use (same-meaning names share a value).
    DefaultItem = Default,
    IsDefault = Default,
    ShowText = Text,
    Hidden = 0x20,
    HideWhenNoCommand = 0x40,
    DisableWhenNoCommand = 0x80
  }
}
