namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// The kind of a saved report; stored in report files as its integer value.
  /// </summary>
  public enum ReportType
  {
    None,

    UriList
  }
}
