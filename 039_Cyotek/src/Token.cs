using System.Reflection;

namespace Cyotek
{
  /// <summary>
  /// JSON token type.
  /// </summary>
  /// <remarks>This efunction is for internal use only</remarks>
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal enum Token
  {
    #region Constants

    /// <summary>
    /// EOF marker.
    ///  </summary>
    EOF,

    /// <summary>
    /// Start of an identifier.
    /// </summary>
    Identifier,

    /// <summary>
    /// Start of a (JSON) literal.
    /// </summary>
    Literal,

    /// <summary>
    /// Start of an dictionary.
    /// </summary>
    OpenBrace,

    /// <summary>
    /// Close of an dictionary.
    /// </summary>
    CloseBrace,

    /// <summary>
    /// Start of an array.
    /// </summary>
    OpenSquare,

    /// <summary>
    /// End of an array.
    /// </summary>
    CloseSquare,

    /// <summary>
    /// An equal sign.
    /// </summary>
    Equal,

    /// <summary>
    /// A colon.
    /// </summary>
    Colon,

    /// <summary>
    /// A semi-colon symbol.
    /// </summary>
    SemiColon,

    /// <summary>
    /// A comma symbol.
    /// </summary>
    Comma

    #endregion
  }
}
