namespace Cyotek.Text
{
  /// <summary>
  /// Provides information about the type of a token.
  /// </summary>
  public enum JsonToken
  {
    /// <summary>
    /// The end of the input stream.
    /// </summary>
    EOF,

    /// <summary>
    /// The token is an identifier.
    /// </summary>
    Identifier,

    /// <summary>
    /// Values follow declaration order starting at EOF as 0, so reordering changes the numbers.
    /// </summary>
    Literal,

    OpenBrace,

    CloseBrace,

    OpenSquare,

    CloseSquare,

    Equal,

    Colon,

    SemiColon,

    Comma,

    /// <summary>
    /// A key in a dictionary, reported by Read.
    /// </summary>
    PropertyName,
  }
}
