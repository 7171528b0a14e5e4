using System;

namespace Cyotek.Web.Crawler
{
  [Flags]
  public enum UriListSource
  {
    /// <summary>
    /// Flags, so a list may come from both a collection and a file.
    /// </summary>
    None = 0,
    Collection = 1 << 0,
    File = 1 << 1,

    // names the crawler UI (077) uses for these values
    Text = Collection
  }
}
