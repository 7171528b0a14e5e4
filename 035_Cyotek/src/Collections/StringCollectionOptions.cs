using System;

namespace Cyotek.Collections
{
  /// <summary>
  /// Specifies options for a <see cref="StringCollection"/>.
  /// </summary>
  [Flags]
  public enum StringCollectionOptions
  {
    /// <summary>
    /// No options specified.
    /// </summary>
    None = 0,

    /// <summary>
    /// When adding a value, duplicates are permitted.
    /// </summary>
    AllowDuplicate = 1 << 0,

    /// <summary>
    /// When adding a value, blanks are permitted.
    /// </summary>
    AllowBlank = 1 << 1
  }
}
