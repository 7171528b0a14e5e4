/*
 * Checks links by crawling from a start URI and, for each processed link, deciding from its host
 * relation to that URI whether to send its own HEAD or GET request for a fresh status. OnAnalyzing
 * records the start URI and zeroes the counters. OnProcessed stores the status on the link,
 * tallies errors, not-found results, redirects and non-HTTP links, then raises LinkChecked.
 * OnAnalyzed drops the event subscription.
 */
namespace Cyotek.WebCopy.LinkChecker
{
  using System;
  using System.Net;
  using Cyotek.Net.Http;
  using Cyotek.Web.Crawler;
  using Cyotek.Web.Crawler.DocumentCrawlers;
  using Cyotek.WebCopy.Client;

  internal sealed class LinkCrawler : WebCrawler
  {
    #region Constants

    /// <summary>
    /// Key under which LinkChecked handlers are kept in the inherited Events list; the add and
    /// remove accessors and OnLinkChecked must all use this same object.
    /// </summary>
    private static readonly object _eventLinkChecked = new object();

    #endregion Constants

    #region Fields

    private bool _checkHostLinks;

    private bool _checkRedirectTargets;

    private bool _checkRemoteLinks;

    private bool _checkSubdomainLinks;

    private CrawlEventSubscription _clientController;

    private int _errorCount;

    private int _exceptionCount;

    private bool _followRedirects;

    private int _internalLinkCount;

    private int _notFoundCount;

    private Uri _originalUri;

    private int _redirectCount;

    #endregion Fields

    #region Constructors

    public LinkCrawler(Uri uri)
    {
      // The project starts at the raw form of the given URI, keeps headers, follows only internal
      // redirects and crawls within the domain.
      this.Settings = new WebCrawlerProject
      {
        Uri = UriHelpers.ToRawString(uri),
        SaveHeaders = true,
        FollowRedirects = FollowModes.Internal,
        CrawlMode = CrawlMode.Domain
      };

      this.DocumentCrawlers.Register("text/css", typeof(CssLinkCrawler));
      // Content of any type is accepted, while CSS and HTML get document crawlers that pull
      // further links out of them.
      this.AcceptAllContentTypes = true;
      this.DocumentCrawlers.Register("text/html", typeof(AdvancedHtmlLinkCrawler));
      this.CheckHostLinks = true;
      this.CheckSubdomainLinks = true;
      this.CheckRemoteLinks = true;
      this._clientController = new CrawlEventSubscription(this);
    }

    #endregion Constructors

    #region Events

    /// <summary>
    /// Occurs when a link has been checked.
    /// </summary>
    public event EventHandler<LinkCheckedEventArgs> LinkChecked
    {
      add { this.Events.AddHandler(_eventLinkChecked, value); }
      remove { this.Events.RemoveHandler(_eventLinkChecked, value); }
    }

    #endregion Events

    #region Properties

    public bool FollowRedirects
    {
      get { return this._followRedirects; }
      set { this._followRedirects = value; }
    }

    public bool CheckRedirectTargets
    {
      get { return this._checkRedirectTargets; }
      set { this._checkRedirectTargets = value; }
    }

    public int ErrorCount2
    {
      get { return this._errorCount; }
    }

    public int InternalLinkCount2
    {
      get { return this._internalLinkCount; }
    }

    public bool CheckHostLinks
    {
      get { return this._checkHostLinks; }
      set { this._checkHostLinks = value; }
    }

    public bool CheckSubdomainLinks
    {
      get { return this._checkSubdomainLinks; }
      set { this._checkSubdomainLinks = value; }
    }

    public bool CheckRemoteLinks
    {
      get { return this._checkRemoteLinks; }
      set { this._checkRemoteLinks = value; }
    }

    public int NotFoundCount2
    {
      get { return this._notFoundCount; }
    }

    public int ExceptionCount2
    {
      get { return this._exceptionCount; }
    }

    public int RedirectCount2
    {
      get { return this._redirectCount; }
    }

    #endregion Properties

    #region Overrides

    protected override void OnAnalyzed(EventArgs e)
    {
      base.OnAnalyzed(e);

      this._clientController.Dispose();
      this._clientController = null;
    }

    protected override void OnAnalyzing(EventArgs e)
    {
      // The start URI is captured here so DetermineUriHttpStatus can compare each processed link
      // against it; counters are zeroed before the base call so every run starts from nothing.
      this._originalUri = UriHelpers.CreateUri(this.Settings.Uri);
      this._errorCount = 0;
      this._redirectCount = 0;
      this._notFoundCount = 0;
      this._internalLinkCount = 0;
      this._exceptionCount = 0;

      base.OnAnalyzing(e);
    }

    protected override void OnProcessed(UriEventArgs e)
    {
      LinkInfo link;

      // The LinkInfo in the project's link map is updated in place, so LinkChecked handlers see
      // the status stored below.
      link = this.Settings.LinkMap[e.Uri];

      if (UriHelpers.IsHttpOrHttps(link.Uri))
      {
        HttpStatusCode httpStatus;

        httpStatus = this.DetermineUriHttpStatus(e);

        link.HttpStatus = httpStatus;

        // One status can raise several counters: a 404 counts both as an error and as not found.
        if (HttpClient.IsClientErrorResponse(link.HttpStatus) || HttpClient.IsServerErrorResponse(link.HttpStatus))
        {
          this._errorCount++;
        }

        if (link.HttpStatus == HttpStatusCode.NotFound)
        {
          this._notFoundCount++;
        }

        if (HttpClient.IsRedirectResponse(link.HttpStatus))
        {
          this._redirectCount++;
        }

        if (link.IsExternal)
        {
          this._internalLinkCount++;
        }
      }
      else
      {
        // A URI that is not HTTP or HTTPS gets no status and is counted in the exception tally
        // instead.
        this._exceptionCount++;
      }

      // Raised for every processed link, whether or not a fresh request was made, before the base
      // handler runs.
      this.OnLinkChecked(new LinkCheckedEventArgs(link));

      base.OnProcessed(e);
    }

    protected override void OnUriException(UriExceptionEventArgs e)
    {
      this._errorCount++;

      // The failure is counted as an error and flagged handled before the base handler sees it.
      e.ExceptionHandled = true;

      base.OnUriException(e);
    }

    #endregion Overrides

    #region Methods

    /// <summary>
    /// Sends a GET or HEAD to the URI, copies the response into the link's LinkInfo and returns its
    /// status code. Any exception, including the ArgumentException for another method name, is
    /// caught and yields 0.
    /// </summary>
    private HttpStatusCode ExecuteRequest(Uri uri, string method)
    {
      HttpStatusCode result;
      LinkInfo linkInfo;

      result = default(HttpStatusCode);
      linkInfo = this.Settings.LinkMap[uri];

      try
      {
        IHttpResponse response;

        if (method == "GET")
        {
          response = this.Client.Get(uri);
        }
        else if (method == "HEAD")
        {
          response = this.Client.Head(uri);
        }
        else
        {
          throw new ArgumentException("Unsupported HTTP method.", nameof(method));
        }

        response.Close();
        linkInfo.CopyFrom(response);
        result = response.StatusCode;
      }
      catch
      {
        result = 0;
      }

      return result;
    }

    private HttpStatusCode DetermineUriHttpStatus(UriEventArgs e)
    {
      HostRelationship relationship;
      HttpStatusCode result;
      bool check;

      // The relation to the start URI decides whether to send a request: Child always, Parent only
      // when FollowRedirects is off, None, Sibling and Same by CheckRemoteLinks,
      // CheckSubdomainLinks and CheckHostLinks, anything else never.
      relationship = UriHelpers.RelationshipTo(e.Uri, this._originalUri);

      switch (relationship)
      {
        case HostRelationship.Parent:
          check = !this.FollowRedirects;
          break;

        case HostRelationship.Child:
          check = true;
          break;

        case HostRelationship.None:
          check = this.CheckRemoteLinks;
          break;

        case HostRelationship.Sibling:
          check = this.CheckSubdomainLinks;
          break;

        case HostRelationship.Same:
          check = this.CheckHostLinks;
          break;

        default:
          check = false;
          break;
      }

      if (!check)
      {
        // Links that are not checked keep the status the crawler already reported in the event
        // arguments.
        result = e.StatusCode;
      }
      else
      {
        result = this.ExecuteRequest(e.Uri, "HEAD");

        // A 405 reply to HEAD either adds an error when CheckRedirectTargets is set, keeping 405
        // as the result, or is retried as GET, whose status replaces it.
        if (result == HttpStatusCode.MethodNotAllowed)
        {
          if (this.CheckRedirectTargets)
          {
            this._errorCount++;
          }
          else
          {
            result = this.ExecuteRequest(e.Uri, "GET");
          }
        }
      }

      return result;
    }

    private void OnLinkChecked(LinkCheckedEventArgs e)
    {
      EventHandler<LinkCheckedEventArgs> handler;

      // The combined delegate is read back from the Events list by the same key; it is null when
      // no handler is attached.
      handler = (EventHandler<LinkCheckedEventArgs>)this.Events[_eventLinkChecked];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion Methods
  }
}
