using System;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// The feature support of the crawler.
  /// </summary>
  [Flags]
  public enum WebCrawlerFeatureSupport
  {
    /// <summary>
    /// Zero so that a crawler reporting no optional features tests false against every flag below.
    /// </summary>
    None = 0,

    /// <summary>
    /// The web crawler supports 304 (not modified) status codes
    /// </summary>
    NotModified = 1 << 0,

    /// <summary>
    /// The web crawler supports extracting image sources.
    /// </summary>
    ImageExtraction = 1 << 1,

    /// <summary>
    /// The web crawler supports remapping the host name for scanned URIs.
    /// </summary>
    HostReplacement = 1 << 2,
    /// <summary>
    /// Bit 3 is used by a value that carries no documentation, unlike its neighbours.
    /// </summary>
    LocalFiles = 1 << 3,

    /// <summary>
    /// The web crawler supports the use of <![CDATA[<link rel="canonical"]]> tags.
    /// </summary>
    CanonicalUrls = 1 << 4,

    /// <summary>
    /// The web crawler supports the use of data URI (src="data:image/gif;base64,...)
    /// </summary>
    DataUris = 1 << 5,
    VaryByUrl = 1 << 6,
    VaryByHeaders = 1 << 7,
    ExternalRedirectNotSupported = 1 << 8,
    PageRetrievalNotSupported = 1 << 9,
    UseCanonicalUrisNotSupported = 1 << 10,

    // names the crawler UI (077) uses for these values
    RequestCaching = NotModified,
    DataExtraction = DataUris,
    RepositioningFiles = CanonicalUrls
  }
}
