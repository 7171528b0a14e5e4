using System;

namespace Cyotek
{
  /// <summary>
  /// Specifies the options used when splitting an array of <see cref="string"/>s.
  /// </summary>
  [Flags]
  public enum ArraySplitOptions
  {
    /// <summary>
    /// No options provided.
    /// </summary>
    None = 0,

    /// <summary>
    /// Empty entries are removed. Empty entries are either null, empty or white space depending on other options.
    /// </summary>
    RemoveEmptyEntries = 1 << 0,

    /// <summary>
    /// Duplicate entries are removed
    /// </summary>
    RemoveDuplicateEntries = 1 << 1,

    /// <summary>
    /// Leading and trailing white space is removed from items.
    /// </summary>
    Trim = 1 << 2,

    /// <summary>
    /// Text within quotes is not parsed
    /// </summary>
    PreserveQuotes = 1 << 3
  }
}
