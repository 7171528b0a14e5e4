/*
 * Helper members of the crawler that handle certificate checks, credentials, queuing, local paths,
 * HEAD checks, redirects, custom headers and async completion. Certificate handling uses static
 * state shared by all instances: PrimeCertificateCheck sets baseUri for one request to the root,
 * and ValidateCertificate raises the certificate error event only for that request. If a handler
 * marks the event handled, ignoreCertificateErrors stays set and later requests are accepted.
 * EnqueueUri counts URIs per host in hostCounts and picks a queue priority from the project rules.
 * CheckUriAvailable and ResolveDownloadPath keep per-host and per-path caches for the run.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Security;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Cyotek.Collections;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler;

public partial class WebCrawler : IDisposable
{
  #region Static Methods

  /// <summary>
  /// A comma goes before each item whenever sb already holds text, so a second call continues the
  /// same list. Null filters leave sb unchanged.
  /// </summary>
  private static void AppendFilters(StringBuilder sb, FilterCollection filters)
  {
    if (filters != null)
    {
      for (int i = 0; i < filters.Count; i++)
      {
        if (sb.Length > 0)
        {
          sb.Append(',');
        }

        sb.Append(filters[i]);
      }
    }
  }

  private static void OnCertificateError(object sender, CertificateErrorEventArgs e)
  {
    EventHandler<CertificateErrorEventArgs> handler;

    handler = certificateErrorHandler;

    handler?.Invoke(sender, e);
  }

  private static bool ValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
  {
    bool result;

    // The certificate is accepted when there are no policy errors, or when errors are being
    // ignored from the project setting or an earlier handled event.
    result = sslPolicyErrors == SslPolicyErrors.None || ignoreCertificateErrors;

    // Only a request whose URI equals baseUri can raise the event. baseUri is non-null only while
    // PrimeCertificateCheck runs, so other failing requests are simply rejected.
    if (!result && sender is HttpWebRequest request && baseUri != null && request.RequestUri.Equals(baseUri))
    {
      CertificateErrorEventArgs args;

      args = new CertificateErrorEventArgs(baseUri, certificate, chain, sslPolicyErrors);

      OnCertificateError(sender, args);

      // Setting the static flag means every later certificate error is accepted without asking
      // again.
      if (args.Handled)
      {
        ignoreCertificateErrors = true;
        result = true;
      }
    }

    return result;
  }

  private static void DeleteFileIfExists(string fileName)
  {
    if (!string.IsNullOrEmpty(fileName) && System.IO.File.Exists(fileName))
    {
      Cyotek.IO.File.Delete(fileName);
    }
  }

  #endregion

  #region Methods

  private void ApplyCredentials(Uri uri)
  {
    AuthenticationCredential match;

    match = GetMatchingCredential(uri);

    // httpClient.Credentials is replaced only when the matched user name or password differs from
    // the last applied one. With no match, the previous credentials stay in effect.
    if (match != null && (credential == null || credential.UserName != match.UserName || credential.Password != match.Password))
    {
      credential = match;

      httpClient.Credentials = new NetworkCredential(match.UserName, match.Password);
    }
  }

  private int EnqueueUri(UriInfo info, ref int count)
  {
    Uri uri;

    uri = info.Uri;

    if (!ShouldEnqueueUri(uri))
    {
      string host;
      int hostCount;

      // count and the host tally grow for every URI that reaches this branch, queued or not. With
      // maxConnectionsPerHost 2, the first URI for a host gets hostCount 1 and is queued, while
      // the second gets 2 and is not.
      count++;

      host = uri.Host;

      if (!hostCounts.TryGetValue(host, out hostCount))
      {
        hostCount = 1;
        hostCounts.Add(host, hostCount);
      }
      else
      {
        hostCount++;
        hostCounts[host] = hostCount;
      }

      // A limit of zero means no per-host limit.
      if (maxConnectionsPerHost == 0 || hostCount < maxConnectionsPerHost)
      {
        Priority priority;

        // Forced downloads and redirect targets always go first. Rule-based priorities apply only
        // to recursive crawls.
        if (info.ForceDownload || info.Source == UriSource.Redirect)
        {
          priority = Priority.High;
        }
        else if (!isRecursive)
        {
          priority = Priority.Normal;
        }
        else if (project.Rules.IsMatchFor(uri, RuleOption.HighPriority))
        {
          priority = Priority.High;
        }
        else if (project.Rules.IsMatchFor(uri, RuleOption.LowPriority))
        {
          priority = Priority.Low;
        }
        else
        {
          priority = Priority.Normal;
        }

        uriQueue.Enqueue(info, priority);
      }
    }

    return count;
  }

  private string CreateTempFileName()
  {
    return tempFiles.Add().FileName;
  }

  private void OnAsyncCallback(IAsyncResult result)
  {
    WebCrawlerCallback callback;
    AsyncOperation operation;
    AsyncCompletedEventArgs args;

    // This callback finishes the delegate call and must call EndInvoke. Failures are already
    // caught by AnalyzeSafely, so the error passed on is null.
    callback = (WebCrawlerCallback)((AsyncResult)result).AsyncDelegate;
    operation = (AsyncOperation)result.AsyncState;

    callback.EndInvoke(result);

    args = new AsyncCompletedEventArgs(null, cancelRequested, null);

    // Posting through the AsyncOperation runs HandleAnalyzeCompleted on the context the operation
    // captured.
    operation.PostOperationCompleted(HandleAnalyzeCompleted, args);
  }

  private WebCrawlerAsyncResult AnalyzeSafely()
  {
    bool result;
    Exception error;

    try
    {
      // Any exception is returned in the result instead of being thrown.
      result = this.Analyze();
      error = null;
    }
    catch (Exception ex)
    {
      result = false;
      error = ex;
    }

    return new WebCrawlerAsyncResult(result, error);
  }

  private string ResolveDownloadPath(string path)
  {
    string result;
    string[] parts;

    result = string.Empty;
    parts = SplitLocalPath(path);

    for (int i = 0; i < parts.Length; i++)
    {
      string part;

      part = parts[i];

      if (string.IsNullOrEmpty(result))
      {
        // The first part becomes the root with a separator added, and it is not passed through
        // GetSafeName.
        result = part + System.IO.Path.DirectorySeparatorChar;
      }
      else
      {
        result = System.IO.Path.Combine(result, Cyotek.IO.Path.GetSafeName(part));

        // If a file already sits where a directory is needed, a free directory name is used
        // instead. directoryNames caches it so the same path always maps to the same replacement.
        if (System.IO.File.Exists(result))
        {
          string uniqueName;

          if (!directoryNames.TryGetValue(result, out uniqueName))
          {
            uniqueName = Cyotek.IO.Path.NextAvailableDirectoryName(result);
            directoryNames.Add(result, uniqueName);
          }

          result = uniqueName;
        }
      }
    }

    return result;
  }

  private bool IsRegistered(string name)
  {
    return !string.IsNullOrEmpty(name) && documentCrawlerRegistry.ContainsKey(name);
  }

  private bool CheckUriAvailable(Uri uri)
  {
    bool result;

    // When header checking is off this returns false, which makes PrimeCertificateCheck use GET.
    result = project.UseHeaderChecking;

    if (result)
    {
      string host;

      host = uri.Host;

      // Results are cached by host, so the first URI checked decides the result for every URI on
      // that host, and a failure is cached too.
      if (!headerCheckCache.TryGetValue(host, out result))
      {
        try
        {
          IHttpResponse response;

          response = httpClient.Head(uri);

          response?.Close();

          // Any response that is not a client or server error counts as available.
          result = HttpClient.IsSucessResponse(response) || !HttpClient.IsServerErrorResponse(response) && !HttpClient.IsClientErrorResponse(response);
        }
        catch
        {
          result = false;
        }

        headerCheckCache.Add(host, result);
      }
    }

    return result;
  }

  private void PrimeCertificateCheck()
  {
    ignoreCertificateErrors = project.IgnoreSslErrors;

    if (!project.IgnoreSslErrors)
    {
      try
      {
        IHttpResponse response;

        // baseUri is set here so ValidateCertificate can raise the certificate event for this one
        // request. The finally block clears it even on failure.
        baseUri = rootUri;

        response = this.CheckUriAvailable(rootUri) ? httpClient.Head(rootUri) : httpClient.Get(rootUri);

        response?.Close();
      }
      catch
      {
      }
      finally
      {
        baseUri = null;
      }
    }
  }

  private void ProcessRedirect(UriInfo info, IHttpResponse response, LinkInfo link)
  {
    if (HttpClient.IsRedirectResponse(response))
    {
      FollowModes followModes;

      followModes = project.FollowRedirects;

      if (followModes != FollowModes.None)
      {
        string location;

        location = response.Headers[ResourceStrings.GetString(8911)];

        if (!string.IsNullOrEmpty(location))
        {
          Uri target;
          bool isExternal;
          UriInfo redirectInfo;
          LinkInfo redirectLink;

          target = UriHelpers.CombineUri(info.Uri, location);
          isExternal = UriHelpers.IsExternalUri(target, rootUri);
          redirectInfo = new UriInfo(target, info)
                         {
                           ForceDownload = info.ForceDownload
                         };
          // The link map entry for the target is joined to the source link in both directions.
          redirectLink = project.LinkMap[redirectInfo.Uri];

          link.RedirectsTo = redirectLink;
          redirectLink.ParentLink = link;

          // The redirect is skipped unless the target's kind is enabled. For example, with
          // Internal only and an external target, both conditions hold and SkipReason is set.
          if (!info.ForceDownload
              && ((followModes & FollowModes.Internal) == 0 || isExternal)
              && !((followModes & FollowModes.External) != 0 && isExternal))
          {
            redirectLink.SkipReason = SkipReason.External;

            this.CreateSkipLog(target, redirectLink.SkipReason, response.StatusCode);
          }
        }
      }
    }
  }

  private void CheckCancellation(IHttpResponse response)
  {
    // Status codes listed by the project stop the whole crawl.
    if (project.CancelationStatusCodes.Contains((int)response.StatusCode))
    {
      this.Cancel();
    }
  }

  private void OnDownloadProgressInternal(object sender, DownloadProgressEventArgs e)
  {
    this.OnDownloadProgress(e);

    // A pending cancel is passed back so the client stops this download.
    if (cancelPendingFlag)
    {
      e.Cancel = true;
    }
  }

  private void HandleRequest(object sender, HttpRequestEventArgs e)
  {
  }

  private void ApplyCustomHeaders(IHttpRequest request)
  {
    CustomHeaderCollection headers;
    string url;

    headers = project.CustomHeaders;
    url = request.Uri.OriginalString;

    for (int i = 0; i < headers.Count; i++)
    {
      CustomHeader header;

      header = headers[i];

      // A header is added only when it is enabled, its pattern is empty or matches the original
      // URL, and no header with that name is set yet. The first enabled match in the list wins,
      // and headers already on the request are kept.
      if (header.Enabled
          && (string.IsNullOrEmpty(header.Uri) || expressionService.Match(header.Uri, url) == MatchResult.Match)
          && !request.Headers.Contains(header.Name))
      {
        request.Headers.Add(header.Name, header.Value);
      }
    }
  }

  #endregion
}
