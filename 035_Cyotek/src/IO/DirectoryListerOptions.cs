using System;

namespace Cyotek.IO
{
  /// <summary>
  /// Specifies the options when performing a directory listing.
  /// </summary>
  [Flags]
  public enum DirectoryListerOptions
  {
    /// <summary>
    /// No options were specified.
    /// </summary>
    None = 0,

    /// <summary>
    /// Sub-folders should be processed.
    /// </summary>
    SubFolders = 1 << 0,

    /// <summary>
    /// Files should be processed.
    /// </summary>
    Files = 1 << 1,

    /// <summary>
    /// Sub-directories should be processed.
    /// </summary>
    Directories = 1 << 2,

    /// <summary>
    /// Reparse points should be skipped.
    /// </summary>
    ExcludeReparsePoints = 1 << 3,

    /// <summary>
    /// Errors should be ignored.
    /// </summary>
    IgnoreErrors = 1 << 4,

    /// <summary>
    /// Errors should be raised to the caller.
    /// </summary>
    PreserveErrors = 1 << 5,

    /// <summary>
    /// Hidden and system entries are listed too (the lister always lists them).
    /// </summary>
    ReturnSpecialDirectories = 1 << 6,

    // name used by the CopyTools local end point (031)
    NoReparsePoints = ExcludeReparsePoints
  }
}
