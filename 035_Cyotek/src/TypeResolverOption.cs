using System;

namespace Cyotek
{
  /// <summary>
  /// Specifies the options used when parsing types.
  /// </summary>
  [Flags]
  public enum TypeResolverOption
  {
    /// <summary>
    /// Uses default options.
    /// </summary>
    None = 0,

    /// <summary>
    /// Type names are case insensitive.
    /// </summary>
    IgnoreCase = 1,

    /// <summary>
    /// Resolve in currently loaded types.
    /// </summary>
    Loaded = 2,

    /// <summary>
    /// Use full type names when looking for the type. For example, <c>IPluginSupport, Cyotek.IPluginSupport</c>.
    /// </summary>
    External = 4,

    /// <summary>
    /// Specifies all options.
    /// </summary>
    All = IgnoreCase | Loaded | External
  }
}
