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

    RequestsPerMinute,

    // names the crawler UI (077) uses for these values
    SecondsBetweenRequests = 3,
    SecondsBetweenPageRequests = 4
  }
}
