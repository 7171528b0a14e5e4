/*
 * Prepares the crawler for a run and makes the per-link decisions used while crawling. The setup
 * steps reset run state, choose default documents, configure the HTTP client and the process-wide
 * TLS protocols, and seed the URI queue from the project. The predicate methods check each link
 * against project rules, crawl scope, distance limits, cache usability and whether the URI has
 * already been visited or queued. Link metadata is loaded by meta providers from a pending cached
 * request when one exists for the URI, or else from the saved file on disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Cyotek.Collections;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler
{
  public partial class WebCrawler
  {
    /// <summary>
    /// Records downloaded bytes for the link's content type. A reported length of zero only means
    /// the server gave none, so the size is looked up elsewhere. For example, with ContentLength 0
    /// and a cached pending request of 2048 bytes, RecordBytes receives 2048.
    /// </summary>
    private void ResolveContentLength(LinkInfo link)
    {
      // if we don't have a ContentLength then the remote server just didn't report it, it doesn't mean it doesn't exist
      if (link.ContentLength != 0)
      {
        this.RecordBytes(link.ContentType, link.ContentLength);
      }
      else
      {
        long length;

        // A pending cached request is checked before the disk, so an in-flight length takes
        // precedence over any saved file.
        if (cacheEntries.TryGetValue(link.Uri, out PendingRequest item))
        {
          length = item.Length;
        }
        else
        {
          // look up the size of the file on disk
          string filename = this.GetFileName(link);

          if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
          {
            length = 0;
          }
          else
          {
            FileInfo fileInfo = new FileInfo(filename);
            length = fileInfo.Length;
          }
        }

        // A zero result from every source records nothing.
        if (length != 0)
        {
          this.RecordBytes(link.ContentType, length);
        }
      }
    }

    private void EnsureBufferSize()
    {
      if (bufferSize <= 0)
      {
        // Any size that is zero or negative becomes 4 * 1024 * 1024 = 4,194,304 bytes.
        bufferSize = 4 * 1024 * 1024;
      }
    }

    /// <summary>
    /// Resets all per-run state before a crawl starts.
    /// </summary>
    private void ApplyCrawlSettings(bool forceDownload)
    {
      crawlLinkedResources = (project.CrawlMode & CrawlMode.LinkedResources) == CrawlMode.LinkedResources;

      // state
      hasPendingWork = true;
      // CanUseCachedContent reads this flag to decide whether earlier content may be reused.
      forceDownloadFlag = forceDownload;
      cancelRequested = false;
      cancelPendingFlag = false;
      totalBytes = 0;
      downloadCounter = 0;
      hasCrawlFailed = false;
      requestStartTime = DateTime.UtcNow;
      endedAt = DateTime.MinValue;
      // This hint is passed to metaProviders.Supports when choosing providers in
      // LoadMetaProviders.
      metaProviderHint = this.GetProviderHint();

      uriTransformer.Initialize(project);

      this.ResetState();
      this.CurrentRequest = 0;
    }

    private void LoadDefaultDocuments()
    {
      // A null list and an empty list both fall back to the common default documents.
      if (project.DefaultDocuments != null)
      {
        if (project.DefaultDocuments.Count > 0)
        {
          defaultDocuments = project.DefaultDocuments.ToArray();
        }
        else
        {
          defaultDocuments = WebCrawlerProject.CommonDefaultDocuments;
        }
      }
      else
      {
        defaultDocuments = WebCrawlerProject.CommonDefaultDocuments;
      }
    }

    private void ConfigureHttpClient()
    {
      // Values set on the project win. The instance's buffer size and Accept-Language text apply
      // only when the project leaves them unset.
      InitializeHttpClient(httpClient, project, filters);

      if (project.BufferSize <= 0 && httpBufferSizeValue > 0)
      {
        httpClient.BufferSize = httpBufferSizeValue;
      }

      if (string.IsNullOrEmpty(project.AcceptLanguage) &&
          !string.IsNullOrEmpty(acceptLanguageText))
      {
        httpClient.AcceptLanguage = acceptLanguageText;
      }

      if (project.CustomHeaders.Count > 0)
      {
        // The request handler is attached only when the project defines custom headers.
        httpClient.Requesting += this.HandleHttpRequest;
      }
    }

    private void CopyLinkDetails(LinkInfo linkInfo, UriInfo item)
    {
      // FirstSeenScanIndex of 0 means "never set", so only the first scan stamps it. ScanIndex is
      // refreshed on every scan, and earlier error state and temp file names are cleared.
      using (linkInfo.LockUpdates())
      {
        if (linkInfo.FirstSeenScanIndex == 0)
        {
          linkInfo.FirstSeenScanIndex = project.ScanIndex;
        }

        linkInfo.ScanIndex = project.ScanIndex;
        linkInfo.ErrorText = null;
        linkInfo.Exception = null;
        linkInfo.Relationship = UriHelpers.RelationshipTo(linkInfo.Uri, rootUri);
        linkInfo.Source = item.Source;
        linkInfo.SourceTag = item.Tag;
        linkInfo.Distance = item.Distance;
        linkInfo.TempFileName = null;

        if (item.Referrer != null)
        {
          // The project's link map is indexed by the referrer's URI, so the referrer must already
          // have a link entry.
          this.UpdateReferrer(linkInfo, project.LinkMap[item.Referrer.Uri]);
        }
      }
    }

    private void ApplySecurityProtocol()
    {
      // in theory, setting this back should restore Windows to it's default settings
      securityProtocol = ServicePointManager.SecurityProtocol;

      HttpSecurityProtocol protocol = project.SecurityProtocol;

      // Default leaves the process setting untouched.
      if (protocol != HttpSecurityProtocol.Default)
      {
        // SystemDefault is zero, so OR-ing builds a set holding only the selected protocols. For
        // example, Tls12 | Tls13 yields exactly those two.
        SecurityProtocolType value = SecurityProtocolType.SystemDefault;

        if ((protocol & HttpSecurityProtocol.Ssl3) != 0)
        {
          value |= SecurityProtocolType.Ssl3;
        }

        if ((protocol & HttpSecurityProtocol.Tls10) != 0)
        {
          value |= SecurityProtocolType.Tls;
        }

        if ((protocol & HttpSecurityProtocol.Tls11) != 0)
        {
          value |= SecurityProtocolType.Tls11;
        }

        if ((protocol & HttpSecurityProtocol.Tls12) != 0)
        {
          value |= SecurityProtocolType.Tls12;
        }

        if ((protocol & HttpSecurityProtocol.Tls13) != 0)
        {
          value |= SecurityProtocolType.Tls13;
        }

        ServicePointManager.SecurityProtocol = value;
      }
    }

    private void QueueInitialUris()
    {
      // Crawling is refused unless the root URI is http or https.
      if (!UriHelpers.IsHttpOrHttps(rootUri))
      {
        throw new InvalidOperationException(string.Format(Resources.ERR_URI_SCHEME, Uri.UriSchemeHttp, Uri.UriSchemeHttps));
      }

      foreach (Uri uri in project.GetInitialUriList())
      {
        // Initial URIs already in the queue are not queued twice. The check scans the queue.
        if (!uriQueue.Contains(info => info.Uri == uri))
        {
          uriQueue.Enqueue(new UriInfo(uri), Priority.Normal);
        }
      }
    }

    private bool IsExcludedUri(UriInfo queueItem, LinkInfo linkInfo)
    {
      Uri uri = queueItem.Uri;

      // if we added this link via the add dialog, we wouldn't want to exclude it
      if (queueItem.Source != UriSource.User)
      {
        return project.Rules.IsMatchFor(uri, RuleOption.Exclude);
      }

      return false;
    }

    private bool ShouldSkipResponse(IHttpResponse response, LinkInfo linkInfo, SkipReason canSkipReason)
    {
      // With no skip reason, the response is skipped if any of these holds: there is no response,
      // external links are not allowed, the URI is within crawl scope, or the content type is
      // registered. With a Redirect reason, it is skipped only on HTTP 300.
      if (canSkipReason == SkipReason.None &&
          (response == null ||
           !allowExternal ||
           this.IsWithinCrawlScope(linkInfo.Uri) ||
           this.IsRegistered(linkInfo.ContentType)))
      {
        return true;
      }

      return canSkipReason == SkipReason.Redirect && linkInfo.HttpStatus == HttpStatusCode.MultipleChoices;
    }

    private bool CanUseCachedContent(LinkInfo linkInfo)
    {
      bool result;
      bool supportsLocalFiles = (project.FeatureSupport & WebCrawlerFeatureSupport.LocalFiles) != 0;
      bool supportsNotModified = (project.FeatureSupport & WebCrawlerFeatureSupport.NotModified) != 0;

      // ignore if user is forcing reload
      if (!supportsNotModified || forceDownloadFlag || project.AlwaysRequestLatestVersion ||
          (supportsLocalFiles && project.EmptySaveFolderBeforeCrawl) || project.ClearLinkMapBeforeAnalyze)
      {
        result = false;
      }
      else if (!supportsLocalFiles)
      {
        result = true;
      }
      else
      {
        result = !string.IsNullOrEmpty(linkInfo.LocalFileName) && File.Exists(linkInfo.LocalFileName);
      }

      return result;
    }

    private bool ShouldDownloadLink(LinkInfo linkInfo)
    {
      // The link passes first on the exclude test. If that fails, it may still pass through a
      // matching include rule, when any exist, or, when redirects are allowed, through an include
      // rule for its content type.
      bool result = !allowExternal && !project.Rules.IsMatchFor(linkInfo.Uri, RuleOption.Exclude);

      if (!result)
      {
        if (hasIncludeRules)
        {
          result = project.Rules.IsMatchFor(linkInfo.Uri, RuleOption.Include);
        }

        if (!result && allowRedirects)
        {
          result = project.Rules.IsMatchForContentType(linkInfo.ContentType, RuleOption.Include);
        }
      }

      return result;
    }

    private bool IsWithinCrawlScope(Uri uri)
    {
      bool result;

      // Returns false when linked resources are not crawled and true for external URIs. Otherwise
      // it is false when crawling above the root is allowed, and if not, true only when the URI
      // lies above the root.
      if (!crawlLinkedResources)
      {
        result = false;
      }
      else if (project.IsExternalUri(uri))
      {
        result = true;
      }
      else if (project.CrawlAboveRoot)
      {
        result = false;
      }
      else
      {
        // determine if the link is above the root set by the initial url
        result = UriHelpers.IsAboveRoot(rootUri, uri);
      }

      return result;
    }

    private bool MatchesRemapExclusion(string fileName, string path)
    {
      FilterCollection exclusions = project.RemapExclusions;
      bool result = false;

      for (int i = 0; i < exclusions.Count; i++)
      {
        string pattern = exclusions[i];

        if (pattern.IndexOf('/') == -1)
        {
          result = expressionService.Match(pattern, fileName) == MatchResult.Match;
        }
        else
        {
          result = expressionService.Match(pattern, path) == MatchResult.Match;
        }

        if (result)
        {
          break;
        }
      }

      return result;
    }

    private bool IsCrawlableHtml(Uri uri, string contentType)
    {
      return this.IsWithinCrawlScope(uri) && MimeHelpers.IsHtml(contentType);
    }

    private bool IsHtmlWithinDistance(string contentType, int distance)
    {
      // The distance limit is read from maxRetries. A value of zero or less means no limit.
      int maximumDistance = maxRetries;

      // if the maximum distance is set and the item is above it
      if (maximumDistance <= 0 || distance <= maximumDistance)
      {
        return false;
      }

      // Past the limit, for example distance 4 with a limit of 3, every type counts when
      // MaximumDistanceAppliesToAll is set. Otherwise only HTML counts.
      if (project.MaximumDistanceAppliesToAll)
      {
        return true;
      }

      return !string.IsNullOrEmpty(contentType) && MimeHelpers.IsHtml(contentType);
    }

    /// <summary>
    /// Return a boolean depending on if we have visited a uri before
    /// </summary>
    /// <param name="uri">A normalized version of the url to check</param>
    private bool ShouldEnqueueUri(Uri uri)
    {
      bool result;
      // Comparison uses the raw string form, so queue entries are compared after the same
      // conversion.
      string stub = UriHelpers.ToRawString(uri);

      // Returns true when the URI is already in the visited set or already queued, and false only
      // when it is new.
      if (visitedUris.Contains(stub))
      {
        result = true;
      }
      else
      {
        // searching the queue after the added links list is a fair bit more expensive
        if (uriQueue.Contains(item => UriHelpers.ToRawString(item.Uri) == stub))
        {
          result = true;
        }
        else
        {
          result = false;
        }
      }

      return result;
    }

    private bool HasLocalFile(LinkInfo linkInfo)
    {
      return !string.IsNullOrEmpty(linkInfo.LocalFileName) && File.Exists(linkInfo.LocalFileName);
    }

    private bool HasLocalOutgoingFile(LinkInfo linkInfo)
    {
      bool result = false;

      if (linkInfo.OutgoingLinkCount > 0)
      {
        // The search stops at the first outgoing link whose local file exists.
        foreach (LinkInfo outgoing in linkInfo.EnumerateOutgoingLinks())
        {
          if (this.HasLocalFile(outgoing))
          {
            result = true;
            break;
          }
        }
      }

      return result;
    }

    private void ProcessLinkContent(LinkInfo linkInfo)
    {
      // try and load any info we can about this uri
      if (cacheEntries.TryGetValue(linkInfo.Uri, out PendingRequest queueInfo))
      {
        this.LoadMetaProviders(linkInfo, () => OpenParserStream(linkInfo.Uri, false, queueInfo));
      }
      else
      {
        string filename = this.GetFileName(linkInfo);

        if (!string.IsNullOrEmpty(filename) && File.Exists(filename))
        {
          // map the existing file
          this.LoadMetaProviders(linkInfo, () => File.OpenRead(filename));
        }
      }
    }

    private void LoadMetaProviders(LinkInfo linkInfo, Func<Stream> streamFunc)
    {
      string contentType = linkInfo.ContentType;

      // Each supporting provider gets a fresh stream from streamFunc, because the stream is
      // disposed after that provider finishes.
      foreach (IMetaProvider prov in metaProviders)
      {
        if (!metaProviders.Supports(prov, contentType, metaProviderHint))
        {
          continue;
        }

        Stream stream = streamFunc();

        try
        {
          prov.LoadMetaTags(project, linkInfo, stream);
        }
        catch (Exception ex)
        {
          // A provider failure is recorded on the link and raised as a UriException event. It is
          // rethrown unless a handler marks it handled or continueOnError is set.
          this.ConfigureProjectTransientProperties(ex, linkInfo);

          UriExceptionEventArgs e = new UriExceptionEventArgs(ex, linkInfo.Uri);
          OnUriException(e);

          if (!e.ExceptionHandled && !continueOnError)
          {
            // A bare throw rethrows the original exception with its stack intact, and the finally
            // block still disposes the stream.
            throw;
          }
        }
        finally
        {
          if (stream != null)
          {
            stream.Dispose();
          }
        }
      }
    }
  }
}
