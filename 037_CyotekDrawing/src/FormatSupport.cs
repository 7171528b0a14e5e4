using System;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Flags, so a format may combine several capabilities. None is zero.
  /// </summary>
  [Flags]
  public enum FormatSupport
  {
    None,

    AlphaTransparency = 1,

    SwatchNames = 2,

    Groups = 4,
  }
}
