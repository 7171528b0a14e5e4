namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Flags enum; each scope bit widens which hosts may be crawled and can be combined with the
  /// others.
  /// </summary>
  [System.Flags]
  public enum CrawlMode
  {
    None = 0,

    /// <summary>
    /// Allows downloading all urls that match the current domain. Any sub domains, and external urls are excluded.
    /// If referring to "mydomain.org", "mydomain.org" would be crawled, whilst "blog.mydomain.org" and "google.org" would be ignored.
    /// </summary>
    Domain = 1 << 0,

    /// <summary>
    /// Allows downloading all sub domains of the current domain, but prevents any external urls from being downloaded.
    /// If referring to "mydomain.org", "mydomain.org" and "blog.mydomain.org" would be crawled, whilst "google.org" would be ignored.
    /// </summary>
    SubDomains = 1 << 1,

    /// <summary>
    /// Allows downloading from any domain that shares a root domain, such as "org".
    /// If referring to "mydomain.org", "mydomain.org" and "google.org" would be crawled, whilst "google.com" would be ignored.
    /// </summary>
    SiblingDomains = 1 << 2,

    /// <summary>
    /// Allows downloading from any domain
    /// </summary>
    External = 1 << 3,

    /// <summary>
    /// Allow downloading linked resources, such as images and video files.
    /// </summary>
    LinkedResources = 1 << 4,

    /// <summary>
    /// Allows downloading of a parent domain.
    /// If referring to "blog.mydomain.org", "blog.mydomain.org" and "mydomain.org" would be crawled, whilst "google.org" would be ignored.
    /// </summary>
    ParentDomain = 1 << 5,

    /// <summary>
    /// Website leaves out External and ParentDomain, so it holds bits 0, 1, 2 and 4 for a value of
    /// 23.
    /// </summary>
    Website = Domain | SubDomains | SiblingDomains | LinkedResources,

    /// <summary>
    /// All also leaves out ParentDomain; its value is 31, so a bit test for ParentDomain (32)
    /// against All fails.
    /// </summary>
    All = Domain | SubDomains | SiblingDomains | External | LinkedResources,
    EntireWebsite = Website,
    SinglePage = None,

    // names the crawler UI (077) uses for these values
    ImagesOnly = 1 << 6,
    MediaOnly = 1 << 7,
    PageOnly = 1 << 8,
    SameHostOnly = Domain,

    // names the New Project Wizard (080) uses for these values
    Everything = External,
    DownloadAllResources = LinkedResources
  }
}
