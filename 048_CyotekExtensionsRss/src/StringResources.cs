namespace Cyotek.Extensions.Rss
{
  /// <summary>
  /// Texts and names of the news extension (the original resource class was not kept).
  /// </summary>
  internal static class StringResources
  {
    #region Constants

    public const string ClearAllNotifications = "ClearAllNotifications";

    public const string Exceptions_InvalidLatestNewsFeed = "The latest news feed could not be read.";

    public const string GeneralRssName = "News";

    public const string Rss_LogSource = "News";

    public const string Rss_Title = "&News";

    #endregion

    #region Properties

    /// <summary>
    /// The news feed to read, {0} being the product code; a local address unless the host sets
    /// another one.
    /// </summary>
    public static string Rss_LatestNews_Uri { get; set; } = "http://127.0.0.1:8080/news/{0}.xml";

    #endregion
  }
}
