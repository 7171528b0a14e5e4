using System;

namespace Cyotek
{
  /// <summary>
  /// Specifies the options used when describing a <see cref="TimeSpan"/>.
  /// </summary>
  [Flags]
  public enum TimeSpanStringOptions
  {
    /// <summary>
    /// Combinable flags. Zero applies neither rounding nor milliseconds.
    /// </summary>
    None = 0,

    Rounding = 1,

    IncludeMilliseconds = 2
  }
}
