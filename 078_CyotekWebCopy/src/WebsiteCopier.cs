/*
 * Runs a crawl that copies a website to disk according to a WebCopyProject. Every constructor
 * calls Initialize, which adds all meta providers, registers HTML and CSS link crawlers, keeps the
 * cache and accepts every content type. CopyWebsite validates the project and raises
 * CopyingWebsite. It then points the cache at the project's base folder and puts the project into
 * Settings for the crawl. CopiedWebsite is raised from a finally block, so it fires even when the
 * crawl throws.
 */
using System;
using System.ComponentModel;
using System.IO;
using Cyotek.Web.Crawler;
using Cyotek.Web.Crawler.DocumentCrawlers;
using Cyotek.Net.Http;

namespace Cyotek.WebCopy
{
  /// <summary>
  /// A <see cref="WebCrawler"/> that copies a website to the local computer using the settings and options
  /// specified by a <see cref="WebCopyProject"/>.
  /// </summary>
  public class WebsiteCopier : WebCrawler
  {
    #region Instance Fields

    /// <summary>
    /// Keys into the Events handler list; being static, every instance uses the same key objects.
    /// </summary>
    private static readonly object EventCopiedWebsite = new object();
    private static readonly object EventCopyingWebsite = new object();
    private bool _isCopying;
    private object _projectLock;
    #endregion

    #region Constructors

    public WebsiteCopier()
    {
      this.Initialize();
    }

    public WebsiteCopier(WebCrawlerProject project)
      : base(project)
    {
      this.Initialize();
    }

    public WebsiteCopier(HttpClient client)
      : base(client)
    {
      this.Initialize();
    }

    public WebsiteCopier(HttpClient client, WebCrawlerProject project)
      : base(client, project)
    {
      this.Initialize();
    }

    #endregion

    #region Events

    /// <summary>
    /// Raised when the copy operation has been completed.
    /// </summary>
    [Category("Action")]
    public event EventHandler CopiedWebsite
    {
      add { this.Events.AddHandler(EventCopiedWebsite, value); }
      remove { this.Events.RemoveHandler(EventCopiedWebsite, value); }
    }

    /// <summary>
    /// Raised when starting the copy operation.
    /// </summary>
    [Category("Action")]
    public event EventHandler CopyingWebsite
    {
      add { this.Events.AddHandler(EventCopyingWebsite, value); }
      remove { this.Events.RemoveHandler(EventCopyingWebsite, value); }
    }

    #endregion

    #region Properties

    [Browsable(false)]
    public bool IsCopying
    {
      get { return _isCopying; }
      protected set { _isCopying = value; }
    }

    [Browsable(false)]
    protected WebCopyProject Project
    {
      // A plain cast, so this fails if Settings holds some other WebCrawlerProject subclass passed
      // to a constructor.
      get { return (WebCopyProject)this.Settings; }
    }

    [Browsable(false)]
    internal object ProjectLock
    {
      get { return _projectLock; }
      set { _projectLock = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Validation runs in order: null project, empty Uri, invalid Uri, empty SaveFolder. It happens
    /// before the try block, so a rejected project raises neither event and leaves IsCopying false.
    /// </summary>
    public virtual void CopyWebsite(WebCopyProject project, bool forceDownload)
    {
      if (project == null)
      {
        throw new ArgumentNullException("project");
      }

      if (string.IsNullOrEmpty(project.Uri))
      {
        throw new InvalidOperationException(SR.ExceptionWebsiteCopierProjectUriEmpty);
      }

      if (!UriHelpers.IsValidUri(project.Uri))
      {
        throw new InvalidOperationException(SR.ExceptionWebsiteCopierProjectUriInvalid);
      }

      if (string.IsNullOrEmpty(project.SaveFolder))
      {
        throw new InvalidOperationException(SR.ExceptionWebsiteCopierProjectSaveFolderNul);
      }

      try
      {
        WebCrawlerProject oldValue;

        this.IsCopying = true;
        this.OnCopyingWebsite(EventArgs.Empty);

        // The base folder doubles as the crawl cache and is created if it does not exist yet.
        this.CachePath = project.GetBaseFolder();

        if (!Directory.Exists(this.CachePath))
        {
          Directory.CreateDirectory(this.CachePath);
        }

        // The previous settings are kept so the copier reverts after this crawl. They are restored
        // only when Crawl returns without throwing.
        oldValue = this.Settings;

        this.Settings = project;

        this.Crawl(forceDownload);

        this.Settings = oldValue;
      }
      finally
      {
        // IsCopying is cleared before CopiedWebsite is raised, so handlers already see it as
        // false.
        this.IsCopying = false;
        this.OnCopiedWebsite(EventArgs.Empty);
      }
    }

    public void CopyWebsite()
    {
      // AlwaysRequestLatestVersion defaults to true in WebCopyProject's constructor, so by default
      // this overload forces downloads.
      this.CopyWebsite(this.Project.AlwaysRequestLatestVersion);
    }

    public void CopyWebsite(bool forceDownload)
    {
      this.CopyWebsite(this.Project, forceDownload);
    }

    protected virtual void OnCopiedWebsite(EventArgs e)
    {
      EventHandler handler;

      // The lookup yields null when nobody has subscribed, which the check below handles.
      handler = (EventHandler)this.Events[EventCopiedWebsite];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnCopyingWebsite(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[EventCopyingWebsite];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    private void Initialize()
    {
      this.MetaProviders.AddRange(MetaProviderCollection.All);

      // HTML and CSS are the two content types given link crawlers by this method.
      this.DocumentCrawlers.Register("text/html", typeof(AdvancedHtmlLinkCrawler));

      this.DocumentCrawlers.Register("text/css", typeof(CssLinkCrawler));

      this.PreserveCache = true;

      this.AcceptAllContentTypes = true;
    }
    #endregion
  }
}
