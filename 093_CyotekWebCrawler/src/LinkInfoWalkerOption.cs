namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Flags enum, so further options can be added as new bits.
  /// </summary>
  [System.Flags]
  public enum LinkInfoWalkerOption
  {
    /// <summary>
    /// No options provided
    /// </summary>
    None = 0,

    /// <summary>
    /// Sort the nodes
    /// </summary>
    Sort = 1 << 0,

    // names the crawler UI (077) uses for these values
    FirstLevelOnly = 1 << 1,

    // names the WebCopy add-ins (091, 098) use
    Immediate = FirstLevelOnly,

    UseRecursion = 1 << 2
  }
}
