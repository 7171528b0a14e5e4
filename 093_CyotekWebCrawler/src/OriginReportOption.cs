namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Flags enum; PerUri, SingleReport and Embedded can be combined, for example PerUri and Embedded
  /// give 5.
  /// </summary>
  [System.Flags]
  public enum OriginReportOption
  {
    None = 0,

    PerUri = 1 << 0,

    SingleReport = 1 << 1,

    /// <summary>
    /// Origin reports are stored within the project, rather than attached as separate files.
    /// </summary>
    Embedded = 1 << 2,

    // names the crawler UI (077) uses for these values
    IncludeSource = 1 << 3
  }
}
