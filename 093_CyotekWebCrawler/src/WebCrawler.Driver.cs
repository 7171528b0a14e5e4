/*
 * Runs one crawl of the project and holds the small helpers the other parts of WebCrawler call
 * while handling links. Analyze wraps Crawl with the IsAnalyzing flag and the Analyzing and
 * Analyzed events. Crawl raises the project's scan index, applies the settings, runs the setup
 * steps in a fixed order and fills a new priority queue with the start addresses. It then submits
 * forms and calls CrawlNext, unless a cancel is pending or nothing is queued. After that it
 * processes the link map and, if asked, writes it as a single report. Its finally block unhooks
 * the request handler, disposes the registry and clears isInitialized, so the next run sets
 * everything up again.
 */
using System;
using System.IO;
using System.Net;
using Cyotek.Collections;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// The crawl driver: runs the steps of the other parts in order, and the small helpers they call.
  /// </summary>
  public partial class WebCrawler
  {
    #region Fields

    /// <summary>
    /// Set by EnsureInitialized once StoreInitialFields has run and cleared at the end of every
    /// Crawl, so the initial fields are stored once per run.
    /// </summary>
    private bool isInitialized;

    private bool isLocalCachePath;

    private int minBytes;

    #endregion

    #region Methods

    /// <summary>
    /// IsAnalyzing stays true for the whole crawl. IsAnalyzed is set only when Crawl returns
    /// without throwing, but OnAnalyzed sits in finally and is raised even on failure.
    /// </summary>
    public bool Analyze(bool forceDownload)
    {
      bool result;

      this.IsAnalyzing = true;
      this.OnAnalyzing(EventArgs.Empty);

      try
      {
        result = this.Crawl(forceDownload);
        this.IsAnalyzed = true;
      }
      finally
      {
        this.IsAnalyzing = false;
        this.OnAnalyzed(EventArgs.Empty);
      }

      return result;
    }

    /// <summary>
    /// Crawls the project: queues the start addresses, fetches and scans each one, then rewrites the
    /// links of the saved files. Returns false when the crawl was cancelled.
    /// </summary>
    protected virtual bool Crawl(bool forceDownload)
    {
      bool result;

      this.project.ScanIndex++;
      this.ApplyCrawlSettings(forceDownload);
      this.OnCrawling(EventArgs.Empty);

      try
      {
        this.EnsureInitialized();
        this.LoadDefaultDocuments();
        this.ConfigureHttpClient();
        this.ApplySecurityProtocol();
        this.InitializeCounters();
        this.Initialize();
        this.InjectCookieJar(forceDownload);
        this.PrimeCertificateCheck();

        // Each run gets a new queue, so no address from an earlier run is carried over, and
        // TotalRequests starts as the number of start addresses.
        this.uriQueue = new PriorityQueue<UriInfo>();
        this.QueueInitialUris();
        this.TotalRequests = this.uriQueue.Count;

        this.SubmitForms();

        // A run cancelled during setup, or with no start addresses, skips the crawl and goes
        // straight to processing the link map.
        if (!this.cancelPendingFlag && this.uriQueue.Count != 0)
        {
          this.CrawlNext();
        }

        this.ProcessLinkMap();
        this.OptimizeRequirements();

        // The bit test lets SingleReport be combined with other OriginReportOption flags.
        if ((this.originReportOption & OriginReportOption.SingleReport) != 0)
        {
          this.WriteLinkMapFile();
        }

        // A cancelled run still processes its link map and reports the cancel by returning false
        // rather than by throwing.
        result = !this.cancelPendingFlag;
      }
      catch (Exception ex)
      {
        // The failure is recorded and reported through the event, then rethrown unchanged so that
        // Analyze and its callers still see it.
        this.hasCrawlFailed = true;
        this.OnCrawlException(new ExceptionEventArgs(ex));

        throw;
      }
      finally
      {
        // Runs on success, cancel and failure alike.
        this.InitializeSslCapability();
        this.httpClient.Requesting -= this.HandleHttpRequest;
        this.registry?.Dispose();
        this.registry = null;
        this.isInitialized = false;
        this.hasPendingWork = false;
        this.endedAt = DateTime.UtcNow;
        this.OnCrawled(EventArgs.Empty);
      }

      return result;
    }

    /// <summary>
    /// The parent's entry is looked up in the project's link map by address, so the parent must
    /// already be in the map.
    /// </summary>
    private void AddLink(LinkInfo link, UriInfo parent)
    {
      this.LinkParentAndChild(link, this.project.LinkMap[parent.Uri]);
    }

    private void ApplyLinkComponent(LinkInfo linkInfo)
    {
      // Links whose address a rule excludes are flagged, so maps and reports can leave them out.
      linkInfo.Excluded = linkInfo.SkipReason == SkipReason.Excluded || this.project.Rules.IsMatchFor(linkInfo.Uri, RuleOption.Exclude);
    }

    private void CompleteLink(Uri uri, LinkInfo linkInfo)
    {
      this.RecordContentType(linkInfo.ContentType);
      this.RecordStatusCode(linkInfo.HttpStatus);
    }

    /// <summary>
    /// A missing or disabled limit counts as 0; for example, a limit with Enabled false and Value
    /// 500 gives 0.
    /// </summary>
    private int ConvertToInt32(LimitInfo limit)
    {
      return limit != null && limit.Enabled ? limit.Value : 0;
    }

    private void CopyTimestamps()
    {
      foreach (LinkInfo linkInfo in this.project.LinkMap)
      {
        this.CopyTimestamp(linkInfo);
      }
    }

    private void EnsureInitialized()
    {
      if (!this.isInitialized)
      {
        this.StoreInitialFields();
        this.isInitialized = true;
      }
    }

    /// <summary>
    /// True only when all of these hold: the address is present, linked resources are not crawled,
    /// the project does not crawl above its root, the content is HTML, and the address lies above
    /// rootUri.
    /// </summary>
    private bool IsAboveWebsiteRoot(Uri uri, string mimeType)
    {
      return uri != null && !this.crawlLinkedResources && !this.project.CrawlAboveRoot && MimeHelpers.IsHtml(mimeType) && UriHelpers.IsAboveRoot(this.rootUri, uri);
    }

    /// <summary>
    /// An extension is arbitrary when it is not the one the content type would give, e.g. ".php" for text/html.
    /// </summary>
    private bool IsArbitraryExtension(string extension, string newExtension)
    {
      // A null or empty extension is never arbitrary.
      return !string.IsNullOrEmpty(extension) && !extension.Matches(newExtension);
    }

    private void LogSkip(IHttpResponse response)
    {
      this.RecordStatusCode(response.StatusCode);
    }

    private Stream OpenParserStream(Uri uri, bool writable, PendingRequest request)
    {
      return request.CreateStream();
    }

    /// <summary>
    /// Starts a new visited set, empties the caches and directory names and drops the credential,
    /// so that nothing from an earlier run is reused.
    /// </summary>
    private void ResetState()
    {
      this.visitedUris = new System.Collections.Generic.HashSet<string>();
      this.cacheEntries.Clear();
      this.headerCheckCache.Clear();
      this.directoryNames.Clear();
      this.credential = null;
    }

    private void RestoreCachedLink(Uri uri, SkipReason reason, HttpStatusCode statusCode)
    {
      this.CreateSkipLog(uri, reason, statusCode);
    }

    /// <summary>
    /// Adds each query-string value of uri to data, URL-decoded, but only for keys data does not
    /// already hold, so existing form values win. For example, "?a=1&amp;b=2" with data already
    /// holding a adds only b.
    /// </summary>
    private void UpdateQueryString(Uri uri, string queryPath, FormDataCollection data)
    {
      if (!string.IsNullOrEmpty(uri.Query))
      {
        FormDataCollection values;

        values = ConvertFormData(uri.Query.TrimStartChar('?').Split('&'));

        foreach (string key in values.Keys)
        {
          if (!data.ContainsKey(key))
          {
            data.Add(key, WebUtility.UrlDecode(values[key]));
          }
        }
      }
    }

    /// <summary>
    /// A link that refers to itself is skipped, so a page never becomes its own parent.
    /// </summary>
    private void UpdateReferrer(LinkInfo linkInfo, LinkInfo referrer)
    {
      if (linkInfo != referrer)
      {
        this.LinkParentAndChild(linkInfo, referrer);
      }
    }

    #endregion
  }
}
