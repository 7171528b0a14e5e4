namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Determines whether to populate items outside of the maximum depth, or exclude them.
  /// </summary>
  public enum MaxDepthBehavior
  {
    /// <summary>
    /// Exclude all items outside of maximum depth
    /// </summary>
    Exclude = 0,

    /// <summary>
    /// Skip all items outside of maximum depth
    /// </summary>
    Skip = 1,

    // names the crawler UI (077) uses for these values
    Override = 2
  }
}
