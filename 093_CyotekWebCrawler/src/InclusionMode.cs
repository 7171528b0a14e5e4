namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Determines how to include or exclude items for a menu navigator or sitemap.
  /// </summary>
  public enum InclusionMode
  {
    /// <summary>
    /// Abort, an error has occurred
    /// </summary>
    None = 0,

    /// <summary>
    /// Include All Non Excluded Items
    /// </summary>
    All,

    /// <summary>
    /// Only Including Items
    /// </summary>
    OnlyIncluding,

    /// <summary>
    /// All Items Non Excluding
    /// </summary>
    AllExcluding,
    ExcludingOnly = AllExcluding,

    // names the crawler UI (077) uses for these values
    Accept = All,
    Include = OnlyIncluding,
    Exclude = AllExcluding
  }
}
