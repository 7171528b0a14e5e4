/*
 * Bit flags controlling editor layout; FullSize sets both full dimensions, and FullPage adds
 * IntegratedLabel.
 */
using System;

namespace Cyotek.Windows.Forms.IndirectUi
{
  [Flags]
  public enum UiSettingOptions
  {
    None = 0,
    IntegratedLabel = 1,
    FullWidth = 2,
    FullHeight = FullWidth << 1,
    FullSize = FullWidth | FullHeight,
    FullPage = IntegratedLabel | FullSize
  }
}
