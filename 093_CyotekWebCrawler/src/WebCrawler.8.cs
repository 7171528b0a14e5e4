/*
 * Holds the helper steps of a crawl run. AnalyzeResult turns a response into a single SkipReason,
 * and AnalyzeResults records each resolved child link in the project's LinkMap. StoreInitialFields
 * and Initialize copy project settings into fields and reset per-run state, and AnalyzeResult
 * reads the byte limits that StoreInitialFields sets. After crawling, OptimizeRequirements runs
 * FinalizeRemapping and CopyTimestamps, but not when a cancel was requested or allowExternal is
 * set. visitedUris, cacheEntries and LinkMap are state shared across these methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Cyotek.Collections;
using Cyotek.Net.Http;
using Cyotek.Web.Crawler.DocumentCrawlers;
using HttpStatusCode = System.Net.HttpStatusCode;

namespace Cyotek.Web.Crawler
{
  public partial class WebCrawler : IDisposable
  {
    #region Methods

    /// <summary>
    /// Returns the first matching reason. For example, a 5,000,000-byte image/png with maxBytes
    /// 1,000,000 gives FileTooLarge, while text/html of the same size passes the size checks and
    /// goes on to the distance, host and root tests.
    /// </summary>
    private SkipReason AnalyzeResult(IHttpResponse result, UriInfo parentUri, LinkInfo uriInfo, bool logSkip)
    {
      SkipReason reason = SkipReason.None;
      string mimeType = MimeHelpers.GetMimeType(result.ContentType);
      long length = result.ContentLength;

      // The checks run in priority order and the first match wins, so a resource that is both
      // excluded and too large is reported as excluded. A rule marked Implied excludes only what is
      // not a page.
      if ((this.allowRedirects && this.project.IsContentTypeExcluded(parentUri.Uri, mimeType)) || (this.project.Rules.IsMatchFor(parentUri.Uri, RuleOption.Implied) && !MimeHelpers.IsHtml(mimeType)))
      {
        reason = SkipReason.Excluded;
      }
      else if (length > 0 && this.maxBytes > 0 && length > this.maxBytes && !MimeHelpers.IsHtmlOrCss(mimeType))
      {
        reason = SkipReason.FileTooLarge;
      }
      else if (length > 0 && this.minBytes > 0 && length < this.minBytes && !MimeHelpers.IsHtmlOrCss(mimeType))
      {
        reason = SkipReason.FileTooSmall;
      }
      else if (this.IsHtmlWithinDistance(mimeType, uriInfo.Distance))
      {
        reason = SkipReason.DistanceTooLarge;
      }
      else if (!this.project.IsDownloadableHost(uriInfo, false) && MimeHelpers.IsHtml(mimeType))
      {
        reason = SkipReason.External;
      }
      else if (this.IsAboveWebsiteRoot(result.Uri, mimeType))
      {
        reason = SkipReason.AboveRoot;
      }
      else if (HttpClient.IsRedirectResponse(result))
      {
        // Any redirect status other than Unused, UseProxy or NotModified is followed through
        // ProcessRedirect. NotModified gets its own reason, and the remaining two become
        // ProxyRedirectNotPermitted.
        if (result.StatusCode != HttpStatusCode.Unused && result.StatusCode != HttpStatusCode.UseProxy && result.StatusCode != HttpStatusCode.NotModified)
        {
          reason = SkipReason.Redirect;
          this.ProcessRedirect(parentUri, result, uriInfo);
        }
        else if (result.StatusCode == HttpStatusCode.NotModified)
        {
          reason = SkipReason.NotModified;
        }
        else
        {
          reason = SkipReason.ProxyRedirectNotPermitted;
        }
      }
      else if (!HttpClient.IsSucessResponse(result))
      {
        reason = SkipReason.Failed;
      }
      else
      {
        reason = SkipReason.None;
      }

      // LogSkip runs whenever logSkip is true, even when the reason is None.
      if (logSkip)
      {
        this.LogSkip(result);
      }

      return reason;
    }

    private void AnalyzeResults(UriInfo uri, IEnumerable<LinkData> links)
    {
      if (links != null)
      {
        LinkInfoCollection parentLinks = this.project.LinkMap;

        foreach (LinkData item in links)
        {
          if (Uri.TryCreate(uri.Uri, item.Url, out Uri resolvedUri))
          {
            string key = resolvedUri.OriginalString;

            if (!this.visitedUris.Contains(key))
            {
              LinkInfo doc;

              this.visitedUris.Add(key);

              doc = parentLinks[resolvedUri];

              this.AddLink(doc, uri);

              // Every newly seen link is marked UnsupportedProtocol and placed one step further
              // than its parent. A UriSkipped event is raised with the default status code.
              doc.SkipReason = SkipReason.UnsupportedProtocol;
              doc.Distance = uri.Distance + 1;

              this.CreateSkipLog(resolvedUri, SkipReason.UnsupportedProtocol, default(HttpStatusCode));
            }
          }
        }
      }
    }

    /// <summary>
    /// Does nothing when doc is null. Otherwise it stores the exception on the link and tags the
    /// exception with the link's URI. It overrides SkipReason only for a WebException whose status
    /// is TrustFailure.
    /// </summary>
    private void ConfigureProjectTransientProperties(Exception ex, LinkInfo doc)
    {
      LinkInfo uriInfo = doc;
      if (uriInfo != null)
      {
        LinkInfo item = doc;
        Exception e = ex;
        item.Exception = e;
        this.ConfigureExtraExceptionInfo(ex, doc.Uri);

        if ((ex is WebException webEx) && webEx.Status == WebExceptionStatus.TrustFailure)
        {
          doc.SkipReason = SkipReason.TrustFailure;
        }
      }
    }

    private void CreateSkipLog(Uri uri, SkipReason reason, HttpStatusCode status)
    {
      this.OnUriSkipped(new UriSkippedEventArgs(uri, reason, status));
    }

    private void EnsureFormIsComplete(Uri uri, string html, FormDataCollection inputParameters)
    {
      FormParser parser = new FormParser();

      parser.Parse(this.httpClient, uri, html);

      // Parameters are merged only when the parsed HTML contains a form that matches the URI.
      if (parser.FindMatchingForm(uri) != null)
      {
        parser.MergeParameters(uri, inputParameters);
      }
    }

    private void FinalizeRemapping()
    {
      // TotalRequests adds one step for each link in the map to the requests already counted, so
      // progress reporting covers the remapping pass too.
      this.TotalRequests = this.currentRequestIndex + this.project.LinkMap.Count;

      foreach (LinkInfo uriInfo in this.project.LinkMap)
      {
        if (this.CanUriBeRemapped(uriInfo, out IDocumentCrawler crawler))
        {
          this.FinalizeUri(uriInfo, crawler);
        }

        this.CurrentRequest = this.currentRequestIndex + 1;
      }
    }

    /// <summary>
    /// A Remapping handler can cancel a single URI. Remapped is raised only when the links were
    /// actually rewritten.
    /// </summary>
    private void FinalizeUri(LinkInfo uriInfo, IDocumentCrawler crawler)
    {
      UriCancelEventArgs e;
      Uri uri = uriInfo.Uri;

      e = new UriCancelEventArgs(uri);

      this.OnRemapping(e);
      if (!e.Cancel)
      {
        crawler.RemapLinks(uriInfo.LocalFileName, uri);

        this.OnRemapped(new UriEventArgs(uri));
      }
    }

    private void Initialize()
    {
      // The save folder is cleared only when temp files are not in use, external content is not
      // allowed, and the project asks for an empty folder before the crawl.
      if (!this.useTempFiles && !this.allowExternal && this.project.EmptySaveFolderBeforeCrawl)
      {
        this.ClearCache();
      }

      this.visitedUris = new HashSet<string>();
      this.directoryNames.Clear();
      this.cacheEntries.Clear();
    }

    /// <summary>
    /// If ClearLinkMapBeforeAnalyze is set, the whole map is emptied. Otherwise, for an original
    /// resource, only each link's LocalFileName is reset and the links themselves are kept.
    /// </summary>
    private void InjectCookieJar(bool originalResource)
    {
      LinkInfoCollection links = this.project.LinkMap;
      if (!this.project.ClearLinkMapBeforeAnalyze)
      {
        if (originalResource)
        {
          foreach (LinkInfo item in links)
          {
            item.LocalFileName = null;
          }
        }
      }
      else
      {
        links.Clear();
      }
    }

    private void InitializeSslCapability()
    {
      // SecurityProtocol is a process-wide setting, so writing it affects every
      // ServicePointManager connection in the process. It is written only when the value differs.
      if (ServicePointManager.SecurityProtocol != this.securityProtocol)
      {
        ServicePointManager.SecurityProtocol = this.securityProtocol;
      }
    }

    private void ConfigureExtraExceptionInfo(Exception ex, Uri uri)
    {
      IDictionary data = ex.Data;
      // The "Uri" key is added only if absent, so a value already placed on the exception is kept.
      // Exception.Data throws on a duplicate key.
      if (!data.Contains("Uri"))
      {
        data.Add("Uri", UriHelpers.ToRawString(uri));
      }
    }

    private bool ShouldEnforceHttps(UriInfo uriInfo)
    {
      bool result;

      // URIs that UriHelpers.IsHttp rejects are never forced to HTTPS. Custom mode checks only the
      // host against ForceHttpsDomains.
      if (!UriHelpers.IsHttp(uriInfo.Uri))
      {
        result = false;
      }
      else
      {
        switch (this.project.ForceHttps)
        {
          case ForceHttpsOption.Custom:
            result = this.project.ForceHttpsDomains.Contains(uriInfo.Uri.Host);
            break;

          case ForceHttpsOption.Always:
            result = true;
            break;

          default:
            result = false;
            break;
        }
      }

      return result;
    }

    /// <summary>
    /// The first mode test that passes decides the result, and an empty newExtension always gives
    /// false. Arbitrary mode remaps only to ".htm". OnlyIfNotArbitrary refuses ".html", so mapping
    /// to ".html" in that mode gives false. OnlyIfNotPresent maps "" to ".html", but leaves ".php"
    /// alone.
    /// </summary>
    private bool ShouldRemapExtension(string extension, string newExtension, RemapExtensionsMode remapMode)
    {
      bool result = false;

      if (!string.IsNullOrEmpty(newExtension))
      {
        if (remapMode == RemapExtensionsMode.Arbitrary && string.Equals(newExtension, ".htm", StringComparison.OrdinalIgnoreCase))
        {
          result = true;
        }
        else if (remapMode == RemapExtensionsMode.OnlyIfNotArbitrary && !string.Equals(newExtension, ".html", StringComparison.OrdinalIgnoreCase))
        {
          result = !this.IsArbitraryExtension(extension, newExtension);
        }
        else if (remapMode == RemapExtensionsMode.Enabled)
        {
          result = true;
        }
        else if (remapMode == RemapExtensionsMode.OnlyIfNotPresent && string.IsNullOrEmpty(extension))
        {
          result = true;
        }
      }

      return result;
    }

    /// <summary>
    /// Copies project settings into fields so that later checks do not query the project again.
    /// AnalyzeResult depends on minBytes, maxBytes and allowRedirects being set here.
    /// </summary>
    private void StoreInitialFields()
    {
      RuleCollection rules;
      string cachePath = this.CachePath;

      this.tempFiles = new TempFileCollection(cachePath);
      this.isLocalCachePath = !Cyotek.IO.Path.IsUncPath(cachePath);
      this.rootUri = this.project.GetUri();
      this.crawlMode = this.project.CrawlMode;
      this.originReportOption = this.project.OriginReport;
      this.crawlLinkedResources = (this.crawlMode & CrawlMode.LinkedResources) == CrawlMode.LinkedResources;
      // A nonzero maxDepthValue takes precedence over the project's ScanDepth.
      this.maximumDepth = this.maxDepthValue != 0 ? this.maxDepthValue : this.ConvertToInt32(this.project.ScanDepth);
      this.hostCounts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
      this.registry = this.documentCrawlerRegistry.CreateRegistry();
      this.maxRetries = this.ConvertToInt32(this.project.MaximumDistance);
      this.maxRedirects = this.ConvertToInt32(this.project.MaximumFiles);
      this.minBytes = this.ConvertToInt32(this.project.MinimumFileSize);
      this.maxBytes = this.ConvertToInt32(this.project.MaximumFileSize);
      rules = this.project.Rules;
      // Having any authentication credentials sets skipCache.
      this.skipCache = this.project.AuthenticationCredentials.Count > 0;
      this.hasIncludeRules = rules.ContainsOption(RuleOption.Include);
      this.allowRedirects = rules.ContainsComponent(RuleComponent.ContentType) ||
                this.project.InclusionMode == InclusionMode.OnlyIncluding &&
                this.project.IncludedContentTypes.Count > 0 ||
                this.project.InclusionMode == InclusionMode.AllExcluding &&
                this.project.ExcludedContentTypes.Count > 0;
      this.isRecursive = rules.ContainsOption(RuleOption.HighPriority) || rules.ContainsOption(RuleOption.LowPriority);
      // useCache is true when linked resources are crawled, allowRedirects is set, maxRetries is
      // positive, or either byte limit is positive.
      this.useCache = this.crawlLinkedResources || this.allowRedirects || this.maxRetries > 0 || this.minBytes > 0 || this.maxBytes > 0;
    }

    private void LinkParentAndChild(LinkInfo childUri, LinkInfo parentUri)
    {
      // Records the link in both directions by Id, so each side can find the other.
      childUri.AddIncomingLink(parentUri.Id);
      parentUri.AddOutgoingLink(childUri.Id);
    }

    private void OptimizeRequirements()
    {
      if (!this.cancelRequested && !this.allowExternal)
      {
        if (!this.project.DisableUriRemapping)
        {
          this.FinalizeRemapping();
        }

        if (this.project.UpdateLocalTimestamps)
        {
          this.CopyTimestamps();
        }
      }
    }

    private void RemoveLink(Uri uri, LinkInfo uriInfo)
    {
      // Drops the cached entry and deletes the temp file for the link.
      this.cacheEntries.Remove(uri);
      DeleteFileIfExists(uriInfo.TempFileName);
    }

    private void CopyTimestamp(LinkInfo uriInfo)
    {
      DateTime? timestamp = uriInfo.LastModifiedTimestamp;

      // Timestamps are applied only when the link has a timestamp, a local file name, and that
      // file exists on disk.
      if (timestamp.HasValue && !string.IsNullOrEmpty(uriInfo.LocalFileName) && File.Exists(uriInfo.LocalFileName))
      {
        DateTime value = timestamp.Value;

        // A timestamp from a year before 1980 is left unapplied.
        if (value.Year >= 1980)
        {
          try
          {
            File.SetCreationTimeUtc(uriInfo.LocalFileName, value);
            File.SetLastWriteTimeUtc(uriInfo.LocalFileName, value);
          }
          catch (ArgumentOutOfRangeException)
          {
            // the file system cannot store this timestamp
          }
        }
      }
    }

    #endregion Methods
  }
}
