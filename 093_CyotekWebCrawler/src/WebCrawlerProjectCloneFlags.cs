using System;

namespace Cyotek.Web.Crawler
{
  [Flags]
  public enum WebCrawlerProjectCloneFlags
  {
    None = 0,
    Project = 1 << 0,
    Rules = 1 << 1,
    Forms = 1 << 2,
    Links = 1 << 3,
    /// <summary>
    /// All combines the four single flags, so a new flag must be added here too.
    /// </summary>
    All = Project | Forms | Rules | Links,

    // names the crawler UI (077) uses for these values
    AdditionalHosts = 1 << 4,
    Validators = 1 << 5
  }
}
