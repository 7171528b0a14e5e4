using System;

namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Each behaviour is a separate bit and can be combined.
  /// </summary>
  [Flags]
  public enum VisualComponentBehavior {
    None = 0,
    ShowShortcutKeys = 0x0001,
    CheckOnClick = 0x0002,
    Stretch = 0x0004,
    // Members the callers of both framework generations use (same-meaning names share a value).
    ShowShortCutKeys = ShowShortcutKeys,
    ToggleOnClick = CheckOnClick,
    Spring = Stretch,
    DefaultsToOff = 0x0008
  }
}
