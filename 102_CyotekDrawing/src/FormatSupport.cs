using System;
using System.Diagnostics.CodeAnalysis;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Describes additional features beyond RGB values which may be supported by a format
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames")]
  [Flags]
  public enum FormatSupport
  {
    /// <summary>
    /// No extra features are supported. Only RGB data
    /// </summary>
    None = 0,

    /// <summary>
    /// Indicates support for alpha transparency
    /// </summary>
    AlphaTransparency = 1 << 0,

    /// <summary>
    /// Indicates support for mapping of colour names
    /// </summary>
    SwatchNames = 1 << 1,

    /// <summary>
    /// Indicates support for groups
    /// </summary>
    Groups = 1 << 2,
  }
}
