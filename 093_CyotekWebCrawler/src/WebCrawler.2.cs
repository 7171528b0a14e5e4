namespace Cyotek.Web.Crawler
{
  using System;
  using System.ComponentModel;
  using System.IO;
  using System.Net;
  using System.Web;
  using Cyotek.IO;
  using Cyotek.Net.Http;
  using Shell = Cyotek.IO.Shell;
  using ShellOperationFlags = Cyotek.IO.ShellOperationFlags;
  using Path = Cyotek.IO.Path;
  using static Cyotek.StringExtensions;
  using UriKind = System.UriKind;

  /// <summary>
  /// Base crawler implementation.
  /// </summary>
  /// <seealso cref="System.IDisposable"/>
  public partial class WebCrawler : IDisposable
  {
    #region Methods

    /// <summary>
    /// Converts lines form a .cws file into a generic dictionary.
    /// </summary>
    /// <param name="lines">The lines from a .cws file to convert.</param>
    /// <returns>A FormDataCollection containing the interpreted values from the lines.</returns>
    public static FormDataCollection ConvertFormData(string[] lines)
    {
      FormDataCollection result;

      result = new FormDataCollection();

      for (int i = 0; i < lines.Length; i++)
      {
        string value;
        string key;
        int index;

        value = lines[i];
        // Only the first '=' splits the line, so "a=b=c" gives key "a" and value "b=c". A line
        // without '=' becomes a key with an empty value.
        index = value.IndexOf('=');

        if (index == -1)
        {
          key = value;
          value = string.Empty;
        }
        else
        {
          key = value.Substring(0, index);
          value = value.Substring(index + 1);
        }

        // Blank lines and lines starting with '=' have an empty key and are dropped. For a
        // duplicate key, the first occurrence wins.
        if (!string.IsNullOrEmpty(key) && !result.ContainsKey(key))
        {
          result.Add(key, value);
        }
      }

      return result;
    }

    /// <summary>
    /// Initializes the HTTP client using the project settings.
    /// </summary>
    /// <param name="client">The client.</param>
    /// <param name="settings">The settings.</param>
    public static void InitializeHttpClient(IHttpClient client, WebCrawlerProject settings)
    {
      InitializeHttpClient(client, settings, null);
    }

    /// <summary>
    /// Initializes the HTTP client using the specified settings.
    /// </summary>
    /// <param name="client">The client.</param>
    /// <param name="settings">The settings.</param>
    /// <param name="additionalCookies">Additional cookies to be added.</param>
    public static void InitializeHttpClient(IHttpClient client, WebCrawlerProject settings, FilterCollection additionalCookies)
    {
      HttpClient httpClient;

      client.KeepAlive = settings.KeepAlive;
      client.AcceptContentTypes = settings.AcceptContentTypes;
      client.AcceptLanguage = string.IsNullOrEmpty(settings.AcceptLanguage) ? DefaultAcceptLanguage : settings.AcceptLanguage;
      // A zero or negative buffer size falls back to 16384 bytes.
      client.BufferSize = settings.BufferSize > 0 ? settings.BufferSize : 16384;
      client.DefaultContentEncoding = settings.ContentEncoding;
      client.UserAgent = string.IsNullOrEmpty(settings.UserAgent) ? DefaultUserAgent : settings.UserAgent;
      client.Proxy = settings.Proxy;
      // Only the concrete HttpClient gets the redirect, cookie and content encoding settings.
      // Other IHttpClient implementations receive only the common settings above.
      httpClient = client as HttpClient;

      if (httpClient != null)
      {
        CookieContainer cookies;

        // The client does not follow redirects, so each 3xx response is returned unchanged to the
        // caller.
        httpClient.AllowAutoRedirect = false;
        httpClient.MaximumAutomaticRedirections = 0;
        httpClient.AllowCookies = true;
        httpClient.IgnoreUnknownContentEncoding = settings.IgnoreUnknownContentEncoding;
        cookies = new CookieContainer();
        LoadCookies(cookies, settings, additionalCookies);
        httpClient.CookieContainer = cookies;
      }
    }

    /// <summary>
    /// Loads the specified cookies file into a cookies container
    /// </summary>
    /// <param name="cookieContainer">The cookie container.</param>
    /// <param name="fileName">The name of the cookies file.</param>
    /// <param name="discardSession">true to discard session cookies (those without an expiration date); otherwise false</param>
    public static void LoadCookies(CookieContainer cookieContainer, string fileName, bool discardSession)
    {
      CookieInfoContainer cookies;

      cookies = NetscapeCookieParser.Default.ParseFrom(fileName);

      if (cookies != null && cookies.Count > 0)
      {
        foreach (CookieInfo cookie in cookies)
        {
          // A 1970 expiry year marks a session cookie. It is skipped when discardSession is true.
          // Otherwise it is added with DateTime.MinValue, which the container treats as having no
          // expiry.
          if (!discardSession || cookie.Expires.Year != 1970)
          {
            cookieContainer.Add(new Cookie
            {
              Domain = cookie.Host,
              Path = cookie.Path,
              Expires = cookie.Expires.Year == 1970 ? DateTime.MinValue : cookie.Expires,
              HttpOnly = cookie.IsHttpOnly,
              Name = cookie.Name,
              Secure = cookie.IsSecure,
              Value = cookie.Value
            });
          }
        }
      }
    }

    /// <summary>
    /// Loads the cookies project settings into a CookieContainer instance.
    /// </summary>
    /// <param name="cookieContainer">The cookie container.</param>
    /// <param name="settings">The settings.</param>
    /// <param name="additionalCookies">Any additional cookies to use</param>
    public static void LoadCookies(CookieContainer cookieContainer, WebCrawlerProject settings, FilterCollection additionalCookies)
    {
      Uri uri;

      uri = settings.GetUri();

      // Order matters. A later cookie with the same name, domain and path replaces an earlier one
      // in the container, so additional cookies and then the cookie jar file can override project
      // cookies.
      LoadCookies(cookieContainer, uri, settings.Cookies);

      if (additionalCookies != null)
      {
        LoadCookies(cookieContainer, settings.GetUri(), additionalCookies);
      }

      if (!string.IsNullOrEmpty(settings.CookieJarInputFileName))
      {
        LoadCookies(cookieContainer, settings.CookieJarInputFileName, settings.DiscardSessionCookies);
      }
    }

    /// <summary>
    /// Loads the specified cookies instance into a CookieContainer instance.
    /// </summary>
    /// <param name="cookieContainer">The cookie container.</param>
    /// <param name="baseUri">The base URI for the cookies</param>
    /// <param name="cookies">The cookies.</param>
    public static void LoadCookies(CookieContainer cookieContainer, Uri baseUri, FilterCollection cookies)
    {
      if (cookies != null && cookies.Count > 0)
      {
        System.Text.StringBuilder builder;

        builder = new System.Text.StringBuilder(1024);

        AppendFilters(builder, cookies);

        cookieContainer.SetCookies(baseUri, builder.ToString());
      }
    }

    /// <summary>
    /// Runs the designed task as a blocking operation.
    /// </summary>
    /// <returns>true if the process completed; otherwise, false</returns>
    public bool Analyze()
    {
      // The blocking overload takes its refresh behaviour from the project's
      // AlwaysRequestLatestVersion setting.
      return this.Analyze(this.project.AlwaysRequestLatestVersion);
    }

    /// <summary>
    /// Runs the designed task in a seperate thread.
    /// </summary>
    public void AnalyzeAsync()
    {
      lock (this.syncRoot)
      {
        // The check runs under syncRoot so two callers cannot both pass it before work starts.
        if (this.hasPendingWork)
        {
          throw new InvalidOperationException(ResourceStrings.SpiderNotReadyError);
        }

        WebCrawlerCallback callback;
        AsyncCallback asyncCallback;
        // The AsyncOperation captures the caller's synchronization context and is passed as state
        // to OnAsyncCallback.
        AsyncOperation async = AsyncOperationManager.CreateOperation(null);

        callback = AnalyzeSafely;
        asyncCallback = OnAsyncCallback;

        // The delegate runs AnalyzeSafely on a thread pool thread and then invokes
        // OnAsyncCallback.
        callback.BeginInvoke(asyncCallback, async);
      }
    }

    /// <summary>
    /// Cancels further scanning.
    /// </summary>
    public virtual void Cancel()
    {
      // Clearing hasPendingWork lets AnalyzeAsync be called again without throwing.
      this.hasPendingWork = false;
      this.cancelPendingFlag = true;
    }

    /// <summary>
    /// Returns a value indicating whether a <see cref="WebCrawler"/> is registered to handle the content type specified in a given <see cref="LinkInfo"/>
    /// </summary>
    /// <param name="entry">The link to validate</param>
    /// <param name="crawler">When this method returns, if the given <paramref name="entry" /> can be remapped, contains the paired <see cref="WebCrawler"/>; otherwise null</param>
    /// <returns>
    /// <c>true</c> if a remapping crawler can be found; otherwise <c>false</c>
    /// </returns>
    /// <exception cref="ArgumentNullException"><paramref name="entry"/> is <see langword="null" />.</exception>
    public bool CanUriBeRemapped(LinkInfo entry, out IDocumentCrawler crawler)
    {
      bool result;

      if(entry == null)
      {
        throw new ArgumentNullException(nameof(entry));
      }

      crawler = null;

      // Remapping is only considered when the cache is preserved and external crawling is off;
      // otherwise the result is false and crawler is null.
      if (this.preserveCacheFlag && !this.allowExternal)
      {
        // make sure the request was valid, that we should be remapping in this way, and that we have a matching
        // spider available to do the remapping
        if (entry.IsNewOrUpdated && entry.SkipReason == SkipReason.None && this.IsValidResponseCode(entry.HttpStatus))
        {
          // Remapping needs embedded origin reporting or a local outgoing file, and also a local
          // copy. The crawler is then looked up by content type, and crawler stays null if none is
          // registered.
          if ((this.originReportOption & OriginReportOption.Embedded) != 0 || HasLocalOutgoingFile(entry))
          {
            if (HasLocalFile(entry))
            {
              result = this.registry.TryGetValue(entry.ContentType, out crawler);
            }
            else
            {
              result = false;
            }
          }
          else
          {
            result = false;
          }
        }
        else
        {
          result = false;
        }
      }
      else
      {
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Clears temporary files and empties cache directory
    /// </summary>
    public void ClearCache()
    {
      string path;

      path = this.CachePath;

      // A missing cache path or folder is not an error; nothing is deleted.
      if (!string.IsNullOrEmpty(path))
      {
        if (System.IO.Directory.Exists(path))
        {
          ShellOperationFlags options;

          options = ShellOperationFlags.Silent | ShellOperationFlags.NoConfirmation;

          // The recycle bin is used only when the project asks for it; otherwise files are deleted
          // outright.
          if (this.project.UseRecycleBin)
          {
            options |= ShellOperationFlags.UseRecycleBin | ShellOperationFlags.ShowNukeWarning;
          }

          Shell.EmptyFolder(path, options);
        }
      }
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      // After a full dispose there is nothing left for a finalizer to do.
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Retrieves a URI that has been checked for compliance with any filters, and standard tidying actions such as removing invalid path segments.
    /// </summary>
    /// <param name="baseUri">The base URI.</param>
    /// <param name="originalUri">The original URI.</param>
    /// <returns>The processed URI; <see langword="null"/> if the URI was filtered out or is otherwise invalid.</returns>
    public virtual Uri GetProcessedUri(Uri baseUri, string originalUri)
    {
      Uri result;

      if (this.project.RemoveFragments && !UriHelpers.IsEmailAddress(originalUri))
      {
        int fragmentIndex;

        fragmentIndex = originalUri.IndexOf('#');

        if (fragmentIndex != -1)
        {
          int queryIndex;
          int lastSlashIndex;

          queryIndex = originalUri.IndexOf('?');
          lastSlashIndex = originalUri.IndexOf('/');

          // Examples: "page.html?x=1#top" has the '#' after the '?', so it becomes
          // "page.html?x=1". "/a#b" has the '#' after the slash, so it becomes "/a". "#x/y" has
          // the '#' before the slash, so it is kept as it is.
          if (queryIndex != -1 && fragmentIndex > queryIndex)
          {
            // trim the fragment
            originalUri = originalUri.Substring(0, fragmentIndex);
          }
          else if (lastSlashIndex == -1)
          {
            // A link with no slash and no query is cut at the '#', so a bare "#top" becomes empty
            // and is rejected below. If a '?' comes after the '#', nothing is trimmed.
            if (queryIndex == -1)
            {
              originalUri = originalUri.Substring(0, fragmentIndex);
            }
          }
          else if (fragmentIndex > lastSlashIndex)
          {
            originalUri = originalUri.Substring(0, fragmentIndex);
          }
        }
      }

      // Empty links, links of 65519 characters or more, and JavaScript statements all produce
      // null.
      if (!string.IsNullOrEmpty(originalUri) && originalUri.Length < 65519 && !UriHelpers.IsJavaScriptStatement(originalUri))
      {
        Uri safeUri;

        if (UriHelpers.IsQualifiedUrl(originalUri))
        {
          // if this is a qualified URI try and create it
          Uri.TryCreate(originalUri, UriKind.Absolute, out safeUri);
        }
        else
        {
          // otherwise, build it from the baseUri
          safeUri = UriHelpers.CombineUri(baseUri, HttpUtility.HtmlDecode(originalUri));
        }

        if (safeUri != null)
        {
          if (UriHelpers.IsValid(safeUri))
          {
            // if we do not need to remove empty segements, just return the URI
            if (this.project.RemoveEmptyPathSegments && safeUri.AbsolutePath.Contains("//"))
            {
              string path;
              DefaultPortlessUriBuilder builder;
              System.Text.StringBuilder output;
              char previous;

              builder = new DefaultPortlessUriBuilder(safeUri);
              path = builder.Path;
              output = new System.Text.StringBuilder(path.Length);
              previous = '\0';

              // collapse consecutive forward slashes into a single one
              for (int i = 0; i < path.Length; i++)
              {
                char c;

                c = path[i];

                // A slash is kept only if the character before it was not a slash, so a run of any
                // length collapses. For example, "/a//b///c" becomes "/a/b/c".
                if (c != '/' || previous != '/')
                {
                  output.Append(c);
                }

                previous = c;
              }

              builder.Path = output.ToString();

              safeUri = UriHelpers.CreateUri(builder);
            }

            result = safeUri;
          }
          else
          {
            result = null;
          }
        }
        else
        {
          result = null;
        }
      }
      else
      {
        result = null;
      }

      return result;
    }

    /// <summary>
    /// Gets the name of the local file system file to use for a given URI. This method is intended to be used for requests
    /// of gathered resources that are not going to be incrementally parsed - IE, we don't need to know the actually type before
    /// we save the file. For documents that are going to be crawled, it is best think about deriving the crawler from
    /// <see cref="GeneratedFileCrawler"/> and overriding the GetWorkFile version of this method in the spider.
    /// </summary>
    /// <param name="uri">The URI.</param>
    /// <returns>A local file name.</returns>
    public string GetWorkFile(Uri uri)
    {
      return this.GetWorkFile(uri, null);
    }

    /// <summary>
    /// Gets the name of the local file system file to use for a given URI. This method is intended to be used for requests
    /// of gathered resources that are not going to be incrementally parsed - IE, we don't need to know the actually type before
    /// we save the file. For documents that are going to be crawled, it is best think about deriving the crawler from
    /// <see cref="GeneratedFileCrawler" /> and overriding the GetWorkFile method in the crawler.
    /// </summary>
    /// <param name="uri">The URI.</param>
    /// <param name="contentType">Type of the content.</param>
    /// <returns>A local file name.</returns>
    public string GetWorkFile(Uri uri, string contentType)
    {
      return this.GetWorkFile(uri, contentType, null);
    }

    /// <summary>
    /// Gets the name of the local file system file to use for a given URI. This method is intended to be used for requests
    /// of gathered resources that are not going to be incrementally parsed - IE, we don't need to know the actually type before
    /// we save the file. For documents that are going to be crawled, it is best think about deriving the crawler from
    /// <see cref="GeneratedFileCrawler" /> and overriding the GetWorkFile method in the crawler.
    /// </summary>
    /// <param name="uri">The URI.</param>
    /// <param name="contentType">Type of the content.</param>
    /// <param name="contentDisposition">The content disposition.</param>
    /// <returns>A local file name.</returns>
    public string GetWorkFile(Uri uri, string contentType, string contentDisposition)
    {
      string result;

      // With temp files or external crawling, the name comes from the temp file collection and
      // does not depend on the URI.
      if (this.useTempFiles || this.allowExternal)
      {
        result = this.tempFiles.Add().FileName;
      }
      else
      {
        string path;
        string value;         // a value used to replace a default part of the URI; usually a file name
        string extension;
        string id;
        RemapExtensionsMode remapMode;

        remapMode = this.project.RemapExtensions;

        path = GetLocalPath(uri);

        value = null;

        // if we have a content disposition, handle it
        if (!string.IsNullOrEmpty(contentDisposition))
        {
          value = GetQueryParameter(contentDisposition, "filename");

          if (!string.IsNullOrEmpty(value))
          {
            value = Path.GetSafeName(value);
            // A server-supplied file name keeps its own extension, so extension remapping is
            // turned off for it.
            remapMode = RemapExtensionsMode.Disabled;
          }
        }

        if (string.IsNullOrEmpty(value))
        {
          // A path ending in '/' names a directory, so the first default document is used, or
          // "default" if there are none.
          if (!uri.AbsolutePath.EndsWith('/'))
          {
            // absolute path is not root, so we want to use last segment of URI
            value = uri.Segments[uri.Segments.Length - 1];

            // The segment is URL-decoded before sanitizing, so "my%20file.pdf" is handled as "my
            // file.pdf".
            value = Path.GetSafeName(HttpUtility.UrlDecode(value.RemoveAll('/')));
          }
          else if (this.defaultDocuments != null && this.defaultDocuments.Length > 0)
          {
            value = Path.GetSafeName(this.defaultDocuments[0]);
          }
          else
          {
            value = Path.GetSafeName("default");
          }
        }

        // figure out the extension
        extension = RemapExtension(ref value, contentType, remapMode);

        // and then figure out rest of the path
        if (this.project.UseQueryStringInLocalFileName && !string.IsNullOrEmpty(uri.Query))
        {
          string query;

          query = uri.Query.TrimStartChar('?');

          if (!string.IsNullOrEmpty(query))
          {
            // The query text is joined to the name with '+' and sits before the extension, so the
            // extension stays at the end of the file name.
            value += "+" + Path.GetSafeName(UriHelpers.GetEncodedQueryString(query, '-', '-', EncodeQueryStringOption.None));
          }
        }

        // The cache folder comes from the URI path, and the file name from the name and extension
        // computed above.
        id = ResolveDownloadPath(path);
        result = CreateFileName(this.CachePath, id, value + extension);
      }

      return result;
    }

    /// <summary>
    /// Verifies the specified URI and returns the reason it would be skipped, if any.
    /// </summary>
    /// <param name="uri">The URI to verify.</param>
    /// <returns>The reason the URI would be skipped.</returns>
    public SkipReason VerifyUri(Uri uri)
    {
      LinkInfo link;
      SkipReason reason;

      EnsureInitialized();

      // it seems odd, but if we don't add the link to the site link map before we check it, we end up
      // with an infinite loop.
      if (!uri.IsAbsoluteUri || !this.project.LinkMap.TryGetValue(uri, out link))
      {
        link = new LinkInfo(uri)
        {
          Relationship = UriHelpers.RelationshipTo(uri, this.project.GetUri()),
          Owner = this.project.LinkMap
        };

        if (uri.IsAbsoluteUri)
        {
          this.project.LinkMap.Add(link);
        }
      }

      UriInfo info = new UriInfo(uri) { Source = UriSource.Unknown };

      reason = GetSkipReason(info, link, true, false);

      return reason;
    }

    #endregion
  }
}
