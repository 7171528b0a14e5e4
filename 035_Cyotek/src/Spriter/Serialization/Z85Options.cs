using System;

namespace Cyotek.Spriter.Serialization
{
  /// <summary>
  /// Combinable flags. Zero applies no padding option.
  /// </summary>
  [Flags]
  public enum Z85Options
  {
    None = 0,

    /// <summary>
    /// Automatically pads the value to be encoded; the option is ignored when padding is not required.
    /// </summary>
    AutoPad = 1 << 0
  }
}
