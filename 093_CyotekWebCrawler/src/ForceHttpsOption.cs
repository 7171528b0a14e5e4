namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Despite the member comments, the only values are Never (0), Always (1) and Custom (2).
  /// </summary>
  public enum ForceHttpsOption
  {
    /// <summary>
    /// Never alters an https links to be forced to http.
    /// </summary>
    Never = 0,

    /// <summary>
    /// All https links will be downloaded as http
    /// </summary>
    Always,

    /// <summary>
    /// Https links found on an http page will be forced to http.
    /// </summary>
    Custom,

    // names the crawler UI (077) uses for these values
    None = Never,
    ForceHttps = Always,
    ForceHttp = 3
  }
}
