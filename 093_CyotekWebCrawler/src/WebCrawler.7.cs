/*
 * Holds part of the crawler's per-URI pipeline: CrawlNext drains the URI queue, passes each entry
 * to CrawlUri, and enqueues the links or redirect target it yields, pausing so that requests keep
 * to the configured delay. ProcessResponse downloads a resource and then collects its outgoing
 * links through ProcessLinks. GetSkipReason and FetchLink decide whether a link is skipped. Other
 * helpers parse authentication challenges, decode data URIs, save downloads to disk and post the
 * project's enabled forms before crawling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler
{
  public partial class WebCrawler : IDisposable
  {
    #region Public Methods

    /// <summary>
    /// Splits a challenge at its first space. The text before it is the scheme, and the rest, still
    /// starting with that space, is parsed as header values from which the realm is read. With no
    /// space, the whole string is the scheme and the realm is empty.
    /// </summary>
    public static void ParseAuthenticationHeader(string authData, out string authType, out string authRealm)
    {
      int index;

      index = authData.IndexOf(' ');

      if (index < 0)
      {
        authType = authData;
        authRealm = string.Empty;
      }
      else
      {
        HttpHeaderValueCollection values;
        HttpHeaderValue realm;

        authType = authData.Substring(0, index);

        // The realm is empty when the parameters fail to parse or lack the looked-up key.
        authRealm = HttpHeaderValueCollection.TryParse(authData.Substring(index), out values) && values.TryGetValue(ResourceStrings.ait(11780), out realm)
          ? realm.Value
          : string.Empty;
      }
    }

    #endregion Public Methods

    #region Private Methods

    private void CrawlNext()
    {
      TimeSpan delay;

      // The delay is read once, so it holds for the whole run of this loop.
      delay = GetRequestDelay();

      // Runs until the queue is empty or a cancel is pending. Anything CrawlUri enqueues extends
      // the loop.
      do
      {
        UriInfo uriInfo;
        LinkInfo linkInfo;
        IEnumerable<UriInfo> links;

        uriInfo = uriQueue.Dequeue();
        linkInfo = CrawlUri(uriInfo, out links);

        if (linkInfo != null)
        {
          // A redirect without parsed links still enqueues its target, so redirect chains keep
          // being followed.
          if (links != null || linkInfo.IsRedirect)
          {
            int added;

            added = 0;

            if (links != null)
            {
              foreach (UriInfo link in links)
              {
                EnqueueUri(link, ref added);
              }
            }
            else if (linkInfo.RedirectsTo != null)
            {
              EnqueueUri(new UriInfo(linkInfo.RedirectsTo.Uri, UriSource.Redirect), ref added);
            }

            // TotalRequests grows by only the number of links EnqueueUri reports as actually
            // added.
            TotalRequests = requestCount + added;
          }

          // Sleeps only for what remains of the delay after the request's own time. For example, a
          // 500 ms delay and a 200 ms request give a 300 ms sleep. Excluded links skip the pause
          // unless limit checks are enforced.
          if (!cancelPendingFlag && delay.Ticks > 0 && linkInfo.Duration < delay && (project.EnforceLimitChecks || !linkInfo.Excluded))
          {
            System.Threading.Thread.Sleep(delay - linkInfo.Duration);
          }
        }
      } while (uriQueue.Count != 0 && !cancelPendingFlag);
    }

    /// <summary>
    /// When there is no response, FetchLink returns None. The response's data is copied into
    /// linkInfo only when the link is being skipped. The response is always closed here.
    /// </summary>
    private SkipReason FetchLink(UriInfo uriInfo, LinkInfo linkInfo, bool forceCheck)
    {
      IHttpResponse response;
      SkipReason skipReason;

      response = SendRequest(linkInfo, false);

      if (response != null)
      {
        skipReason = AnalyzeResult(response, uriInfo, linkInfo, forceCheck);

        if (skipReason != SkipReason.None)
        {
          linkInfo.CopyFrom(response);
        }

        response.Close();
      }
      else
      {
        skipReason = SkipReason.None;
      }

      return skipReason;
    }

    /// <summary>
    /// The checks run in a fixed order, and the first one that matches gives the reason. Reordering
    /// them changes which reason is reported for a link that fails several checks.
    /// </summary>
    private SkipReason GetSkipReason(Uri uri, LinkInfo linkInfo)
    {
      SkipReason skipReason;

      if (!uri.IsAbsoluteUri)
      {
        skipReason = SkipReason.InvalidUri;
      }
      else if (!UriHelpers.IsHttpOrHttps(uri))
      {
        skipReason = SkipReason.UnsupportedProtocol;
      }
      else if (!project.IsDownloadableHost(linkInfo, true))
      {
        skipReason = SkipReason.External;
      }
      else if (!crawlLinkedResources && !project.CrawlAboveRoot && UriHelpers.IsAboveRoot(rootUri, uri))
      {
        skipReason = SkipReason.AboveRoot;
      }
      else if (IsHtmlWithinDistance(linkInfo.ContentType, linkInfo.Distance))
      {
        skipReason = SkipReason.DistanceTooLarge;
      }
      else if (maximumDepth > 0 && linkInfo.Relationship == HostRelationship.Same && linkInfo.Level > maximumDepth)
      {
        skipReason = SkipReason.BelowMaxDepth;
      }
      else if (maxRedirects > 0 && downloadCounter >= maxRedirects)
      {
        skipReason = SkipReason.TooManyFiles;
      }
      else if (CountRedirects(linkInfo) >= project.MaximumRedirectChainLinks)
      {
        skipReason = SkipReason.TooManyRedirects;
      }
      else
      {
        skipReason = SkipReason.None;
      }

      return skipReason;
    }

    private bool HandleAuthorization(IHttpResponse response)
    {
      bool result;

      result = false;

      // When password prompts are disabled, the method returns false without reading the header.
      if (!project.DoNotAskForPasswords)
      {
        string authHeader;
        string type;
        string realm;

        authHeader = response.Headers[System.Net.HttpResponseHeader.WwwAuthenticate];

        ParseAuthenticationHeader(authHeader, out type, out realm);

        if (type.Matches(ResourceStrings.ait(11864)) || type.Matches(ResourceStrings.ait(11819)))
        {
          Uri uri;
          AuthenticationEventArgs args;

          // Falls back to the original request's URI when the response carries none.
          uri = response.Uri ?? response.OriginalRequest?.Uri;

          args = new AuthenticationEventArgs(uri, type, realm);

          OnAuthorizationRequest(args);

          // Credentials are stored on the crawler and applied to the HTTP client. A true result
          // tells the caller it can retry with them.
          if (!args.Cancel && args.Credentials != null)
          {
            credential = args.Credentials;
            httpClient.Credentials = new System.Net.NetworkCredential(args.Credentials.UserName, args.Credentials.Password);

            result = true;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Returns false and marks the link InvalidUri when the data cannot be decoded. On success, the
    /// decoded bytes are written to a file named from a hash of the content type and buffer, and
    /// the link is recorded as a 200 response.
    /// </summary>
    private bool ProcessDataUri(LinkInfo linkInfo, string data)
    {
      DataUriResult result;

      result = DataUriDecoder.Parse(data);

      if (result != null)
      {
        string contentType;
        byte[] buffer;
        string fileName;

        contentType = result.ContentType;
        buffer = result.Buffer;

        linkInfo.ContentType = contentType;
        RecordContentType(contentType);

        fileName = GenerateHashedName(contentType, buffer);

        if (keepDownloads)
        {
          linkInfo.LastDownloaded = DateTime.UtcNow;
          linkInfo.LastDownloadedScanIndex = project.ScanIndex;
        }

        linkInfo.LocalFileName = fileName;
        linkInfo.ContentLength = buffer.Length;
        linkInfo.HttpStatus = HttpStatusCode.OK;
        linkInfo.Excluded = false;

        File.WriteAllBytes(fileName, buffer);
      }
      else
      {
        linkInfo.SkipReason = SkipReason.InvalidUri;
      }

      return result != null;
    }

    private void ProcessLinks(UriInfo uriInfo, LinkInfo linkInfo, List<UriInfo> links, SkipReason skipReason)
    {
      Uri uri;
      LinkInfo canonical;

      uri = uriInfo.Uri;

      // A not-modified response reuses the outgoing links stored from the earlier scan instead of
      // re-parsing. The link's SkipReason is then replaced with the caller's value.
      if (linkInfo.SkipReason == SkipReason.NotModified)
      {
        RestoreCachedLink(uri, linkInfo.SkipReason, HttpStatusCode.NotModified);

        links.AddRange(linkInfo.GetOutgoingLinks().Select(DelegateCache.Instance.CreateUriInfo));

        linkInfo.SkipReason = skipReason;
      }
      else
      {
        PendingRequest node;

        // Old outgoing links are cleared first so that re-parsing does not add duplicates.
        linkInfo.ClearOutgoingLinks();
        PopulateLink(linkInfo);

        if (CanCrawlUri(uri) && !project.Rules.IsMatchFor(uri, RuleOption.DisableCrawl))
        {
          List<UriInfo> crawlLinks;

          crawlLinks = new List<UriInfo>(GetCrawlUriList(uriInfo));

          foreach (UriInfo link in crawlLinks)
          {
            LinkInfo target;

            link.Referrer = uriInfo;

            target = project.LinkMap[link.Uri];

            // Only the first source that discovers a link is recorded, and later discoveries keep
            // it.
            if (target.Source == UriSource.None)
            {
              target.SourceTag = link.Tag;
              target.Source = link.Source;
            }

            LinkParentAndChild(target, linkInfo);

            links.Add(link);
          }
        }

        // Releases and forgets any pending cache entry for this URI once it has been processed.
        if (cacheEntries.TryGetValue(uri, out node))
        {
          node.Release();
          cacheEntries.Remove(uri);
        }
      }

      canonical = linkInfo.Canonical;

      // The canonical URI is queued on both paths as if found in an HTML link tag.
      if (canonical != null)
      {
        links.Add(new UriInfo(canonical.Uri, UriSource.Html, HtmlTag.Link));
      }
    }

    /// <summary>
    /// The response is passed by ref so that a response created here by SendRequest is visible to
    /// the caller.
    /// </summary>
    private IEnumerable<UriInfo> ProcessResponse(ref IHttpResponse response, UriInfo uriInfo, LinkInfo linkInfo, Uri uri, SkipReason skipReason)
    {
      IEnumerable<UriInfo> result;

      try
      {
        if (response == null)
        {
          response = SendRequest(linkInfo, true);
        }

        if (response != null)
        {
          List<UriInfo> links;

          DownloadResource(response, uri, linkInfo);

          linkInfo.CopyFrom(response);

          links = new List<UriInfo>();

          ProcessLinks(uriInfo, linkInfo, links, skipReason);

          for (int i = 0; i < links.Count; i++)
          {
            // Every collected link sits one step farther from the start than the page that
            // produced it.
            links[i].Distance = uriInfo.Distance + 1;
          }

          CompleteLink(uri, linkInfo);

          result = links;
        }
        else
        {
          result = Array.Empty<UriInfo>();
        }
      }
      catch (Exception ex)
      {
        result = Array.Empty<UriInfo>();

        ConfigureProjectTransientProperties(ex, linkInfo);

        if (!HandleRequestException(ex, uri))
        {
          throw;
        }
      }

      return result;
    }

    private void SaveDownload(LinkInfo linkInfo, Cyotek.IO.TempFile tempFile)
    {
      string path;

      if (string.IsNullOrEmpty(linkInfo.LocalFileName))
      {
        linkInfo.LocalFileName = GetWorkFile(linkInfo.Uri, linkInfo.ContentType, linkInfo.GetResponseHeaderValue(ResourceStrings.ait(11929)));
      }

      path = Path.GetDirectoryName(linkInfo.LocalFileName);

      // GetDirectoryName returns null for a root or empty path, and the file cannot be placed
      // there.
      if (path == null)
      {
        throw new IOException(ResourceStrings.ait(11903));
      }

      if (!Directory.Exists(path))
      {
        Directory.CreateDirectory(path);
      }
      else
      {
        // An existing file at the target is deleted so that the move of the temp file can succeed.
        Cyotek.IO.File.Delete(linkInfo.LocalFileName);
      }

      tempFile.Move(linkInfo.LocalFileName);

      // With per-URI origin reporting, a log file is written next to the saved file under the same
      // name plus a suffix.
      if ((originReportOption & OriginReportOption.PerUri) == OriginReportOption.PerUri)
      {
        File.WriteAllText(Path.Combine(path, Path.GetFileName(linkInfo.LocalFileName) + ResourceStrings.ait(11851)), BuildLogMessage(linkInfo));
      }
    }

    private void SubmitForms()
    {
      foreach (Form form in project.Forms)
      {
        if (form.Enabled)
        {
          IHttpResponse response;

          response = Post(form);

          // A missing response, or an invalid status other than 302 Found, cancels the crawl.
          if (response == null || (!IsValidResponseCode(response.StatusCode) && response.StatusCode != HttpStatusCode.Found))
          {
            Cancel();
          }

          // The loop stops as soon as a cancel is pending, so later forms are not posted.
          if (cancelPendingFlag)
          {
            break;
          }
        }
      }
    }

    #endregion Private Methods
  }
}
