namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Determines the mode to use for sub directory prefixing
  /// </summary>
  public enum PrefixMode
  {
    /// <summary>
    /// Automatically determines the prefix mode by observing the root child paths. Will not
    /// apply a prefix if there are no implied folders on the root.
    /// </summary>
    Auto = 0,

    /// <summary>
    /// Do not prefix or strip prefixes. Ignores any values set in <see cref="WebCrawlerProject.FolderPrefix"/> and <see cref="WebCrawlerProject.StripPrefix"/>
    /// </summary>
    Ignore = 1,

    /// <summary>
    /// Prefixes any folder paths. Makes use of the value declared in <see cref="WebCrawlerProject.FolderPrefix"/>
    /// </summary>
    Add = 2,

    /// <summary>
    /// Removes any prefixes from folder paths. Makes use of the value declared in <see cref="WebCrawlerProject.StripPrefix"/>
    /// </summary>
    Remove = 3,
    Both = 4,

    // names the crawler UI (077) uses for these values
    Match = Auto
  }
}
