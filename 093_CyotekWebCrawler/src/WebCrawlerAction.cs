namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Actions come in in-progress and completed pairs, such as Downloading then Downloaded.
  /// </summary>
  public enum WebCrawlerAction
  {
    None = 0,
    Downloading,
    Downloaded,
    Posting,
    Posted,
    Scanning,
    Scanned,
    Remapping,
    Remapped,
    Skipped,
    Error,
    Processing,
    Processed,

    // names the crawler UI (077) uses for these values
    Exception = Error,
    Skipping = Skipped
  }
}
