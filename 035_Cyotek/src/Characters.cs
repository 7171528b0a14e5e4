/*
 * Named character constants, plus two shared arrays of them for splitting or trimming text.
 */
namespace Cyotek
{
  /// <summary>
  /// Special constants for common characters.
  /// </summary>
  public static class Characters
  {
    #region  Constants

    public const char Backslash = '\\';

    public const char CarriageReturn = '\r';

    public const char CloseBracket = ')';

    public const char Comma = ',';

    /// <summary>
    /// A single Unicode horizontal ellipsis character, not three periods.
    /// </summary>
    public const char Ellipsis = '…';

    public const char ForwardSlash = '/';

    public const char LineFeed = '\n';

    public const char Null = '\0';

    public const char OpenBracket = '(';

    public const char Quote = '"';

    public const char SingleQuote = '\'';

    public const char Space = ' ';

    public const char Tab = '\t';

    #endregion

    /// <summary>
    /// Line feed comes before carriage return here; Split and Trim treat the array as a set, so the
    /// order has no effect there.
    /// </summary>
    public static readonly char[] LineBreaks = new[] { Characters.LineFeed, Characters.CarriageReturn };

    public static readonly char[] Quotes = new[] { Characters.SingleQuote, Characters.Quote };
  }
}
