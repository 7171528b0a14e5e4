using System;

namespace Cyotek
{
  /// <summary>
  /// Specifies the options used when building a file dialog filter.
  /// </summary>
  [Flags]
  public enum FileDialogFilterBuilderOptions
  {
    /// <summary>
    /// Flag values that can be combined. Zero adds no extra filter entries.
    /// </summary>
    None = 0,

    AddAllFiles = 1,

    AddCombined = 2
  }
}
