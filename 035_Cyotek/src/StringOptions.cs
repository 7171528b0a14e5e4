using System;

namespace Cyotek
{
  /// <summary>
  /// Combinable flags. None allows only the characters that no option adds.
  /// </summary>
  [Flags]
  public enum StringOptions
  {
    /// <summary>
    /// No options were specified.
    /// </summary>
    None = 0,

    /// <summary>
    /// All white space is allowed.
    /// </summary>
    AllowWhiteSpace = 1 << 0,

    /// <summary>
    /// Periods (full stops) are allowed.
    /// </summary>
    AllowPeriod = 1 << 1,

    /// <summary>
    /// Numbers are allowed. Numbers are specified as all characters that are accepted by <see cref="char.IsDigit(char)"/>.
    /// </summary>
    AllowNumbers = 1 << 2
  }
}
