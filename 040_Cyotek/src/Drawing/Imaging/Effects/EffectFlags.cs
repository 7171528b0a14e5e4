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
    Configurable = 0x0001,

    HasConfiguration = Configurable,

    /// <summary>
    /// Configurable, and its settings are shown against a live preview of the image.
    /// </summary>
    Preview = 0x0002 | Configurable,

    /// <summary>
    /// Configurable, and its settings refer to a bitmap of their own (such as a watermark image).
    /// </summary>
    ConfigurationBitmap = 0x0004 | Configurable,

    /// <summary>
    /// The effect is also offered as a Cyotek plug-in; menus mark it.
    /// </summary>
    SupportsCyotekPlugin = 0x0008
  }
}
