namespace Cyotek
{
  /// <summary>
  /// Specifies the type of linebreak to use.
  /// </summary>
  public enum LinebreakStyle
  {
    /// <summary>
    /// The Microsoft Windows style line endings <c>CR LF</c>.
    /// </summary>
    Windows = 0,

    /// <summary>
    /// The Unix style line endings <c>LF</c>.
    /// </summary>
    Unix = 1,

    /// <summary>
    /// No line endings.
    /// </summary>
    None = 2
  }
}
