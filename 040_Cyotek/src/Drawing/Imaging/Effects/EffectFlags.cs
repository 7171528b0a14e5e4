using System;

namespace Cyotek.Drawing.Imaging.Effects
{
  /// <summary>
  /// Flags that describe an effect.
  /// </summary>
  [Flags]
  public enum EffectFlags
  {
    /// <summary>
    /// The effect has no flags set
    /// </summary>
    None = 0,

    /// <summary>
    /// The effect is configurable.
    /// </summary>
    Configurable = 0x0001
  }
}
