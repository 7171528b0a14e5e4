namespace Cyotek.Ini
{
  /// <summary>
  /// Provides information about the token type for an <see cref="IniToken"/>.
  /// </summary>
  public enum IniTokenType
  {
    /// <summary>
    /// The token type is unknown.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// The token is document content.
    /// </summary>
    Document = 1,

    /// <summary>
    /// The token is a comment.
    /// </summary>
    Comment = 2,

    /// <summary>
    /// The token is whitespace
    /// </summary>
    Whitespace = 3,

    /// <summary>
    /// The token is a key value.
    /// </summary>
    Value = 4,

    /// <summary>
    /// The token is a section name.
    /// </summary>
    Section = 5,

    /// <summary>
    /// Value 6 follows Section; keep the numbering stable if values are stored.
    /// </summary>
    Raw = 6
  }
}
