namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Determines the limit mode used when <see cref="WebCrawlerProject.IsLimited"/> is set to true.
  /// </summary>
  public enum LimitMode
  {
    /// <summary>
    /// None (0) means that no limit mode is selected.
    /// </summary>
    None = 0,

    RequestsPerSecond,

    RequestsPerMinute
  }
}
