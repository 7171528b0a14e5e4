using System;

namespace Cyotek.Text
{
  /// <summary>
  /// Combinable flags. Some come in opposing pairs, such as WriteWhitespace and
  /// DontWriteWhitespace, and StrictParser and NonStrictParser, which override a default in either
  /// direction.
  /// </summary>
  [Flags]
  public enum JsonOptions
  {
    /// <summary>
    /// Zero leaves every default in place.
    /// </summary>
    None = 0,

    /// <summary>
    /// Render JSON with extra whitespace to make it easier for humans
    /// </summary>
    WriteWhitespace = 1 << 0,

    /// <summary>
    /// Render JSON without whitespace
    /// </summary>
    DontWriteWhitespace = 1 << 1,

    /// <summary>
    /// Parse strict JSON
    /// </summary>
    StrictParser = 1 << 2,

    /// <summary>
    /// Parse non-strict JSON
    /// </summary>
    NonStrictParser = 1 << 3,

    /// <summary>
    /// Flush the document to disk
    /// </summary>
    Flush = 1 << 4,

    /// <summary>
    /// (Automatically) Save a version of the previous file
    /// </summary>
    AutoSavePreviousVersion = 1 << 5,

    /// <summary>
    /// (Always) Save a version of the previous file
    /// </summary>
    SavePreviousVersion = 1 << 6,

    /// <summary>
    /// Same as WriteWhitespace
    /// </summary>
    PrettyPrint = WriteWhitespace,

    /// <summary>
    /// Same as WriteWhitespace
    /// </summary>
    Pretty = WriteWhitespace,

    /// <summary>
    /// Write enum values as their names rather than numbers
    /// </summary>
    WriteEnumStrings = 1 << 7,

    /// <summary>
    /// Skip keys that match no member instead of failing
    /// </summary>
    IgnoreMissingMembers = 1 << 8,

    /// <summary>
    /// Match keys to member names in lower case, so case is ignored
    /// </summary>
    ResultToLowerCase = 1 << 9,

    /// <summary>
    /// Empty input gives no value instead of an error
    /// </summary>
    AllowEmptyOrNullValues = 1 << 10,

    /// <summary>
    /// Fail when data follows the end of the root value
    /// </summary>
    ErrorOnTrailingData = 1 << 11
  }
}
