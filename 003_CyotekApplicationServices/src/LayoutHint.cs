/*
 * Layout flags for a window; Show and AutoMenu can be combined.
 */
using System;

namespace Cyotek.ApplicationServices {
  [Flags]
  public enum LayoutHint {
    None = 0,
    Show = 0x1,
    AutoMenu = 0x2,
  }
}
