using System;

namespace Cyotek
{
  /// <summary>
  /// Each member is a distinct bit, so options combine. For example, WriteWhitespace | StrictParser
  /// is 5, and a per-array DontWriteWhitespace sits beside either.
  /// </summary>
  [Flags]
  internal enum JsonOptions
  {
    #region Constants

    /// <summary>
    /// No formating or parsing specific options.
    /// </summary>
    None = 0,

    /// <summary>
    /// Produces human readable JSON, with tabs and cr+lf.
    /// </summary>
    WriteWhitespace = 1 << 0,

    /// <summary>
    /// Disables all whitespace writing, uses spaces instead.
    /// </summary>
    DontWriteWhitespace = 1 << 1,

    /// <summary>
    /// Strict JavaScript parsing: does not support unquoted keys
    /// </summary>
    StrictParser = 1 << 2,

    /// <summary>
    /// Disables parsing of '*' and '/' in header on objects.
    /// </summary>
    NonStrictParser = 1 << 3,

    /// <summary>
    /// Flush the stream.
    /// </summary>
    Flush = 1 << 4,

    /// <summary>
    /// Save previous version file when saving json
    /// </summary>
    AutoSavePreviousVersion = 1 << 5,

    /// <summary>
    /// Save the previous version.
    /// </summary>
    SavePreviousVersion = 1 << 6

    #endregion
  }
}
