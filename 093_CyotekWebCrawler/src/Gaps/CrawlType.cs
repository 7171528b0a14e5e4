namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Content types under which document crawlers are registered, for rules that read a value as another kind of document.
  /// </summary>
  public static class CrawlType
  {
    #region Constants

    public const string Page = "text/html";

    #endregion
  }
}
