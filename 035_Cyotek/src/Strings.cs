namespace Cyotek
{
  /// <summary>
  /// Provides common <see cref="string"/> constants.
  /// </summary>
  public static class Strings
  {
    /// <summary>
    /// Represents the character <c>/</c> 
    /// </summary>
    public const string AltDirectorySeparator = "/";
    /// <summary>
    /// Represents the character <c>)</c> 
    /// </summary>
    public const string CloseBracket = ")";
    /// <summary>
    /// Represents the character <c>\</c> 
    /// </summary>
    public const string DirectorySeparator = "\\";
    /// <summary>
    /// Represents the character <c>…</c> 
    /// </summary>
    public const string Ellipsis = "…";
    /// <summary>
    /// Represents the line break <c>\r\n</c>
    /// </summary>
    public const string NewLine = "\r\n";
    /// <summary>
    /// Represents the character <c>\0</c> 
    /// </summary>
    public const string NullTerminator = "\0";
    /// <summary>
    /// Represents the character <c>(</c> 
    /// </summary>
    public const string OpenBracket = "(";
    /// <summary>
    /// Represents the character <c>"</c> 
    /// </summary>
    public const string Quote = "\"";
    /// <summary>
    /// Represents the character <c>" "</c> 
    /// </summary>
    public const string Space = " ";
  }
}
