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
    AutoPad = 1 << 0,

    /// <summary>
    /// Decodes text without padding decoration, rejecting text whose length is not a multiple of five.
    /// </summary>
    UndecoratedStrict = 1 << 1
  }
}
