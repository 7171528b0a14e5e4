/*
 * Builds sitemaps for a crawled site by running sitemap providers against the project's link map.
 * On construction it registers every meta provider and a navigation link crawler for HTML.
 * CreateSitemap and CreateSitemaps both raise BuildingSitemaps, analyze first when needed, reset
 * the project's results, and pass each provider to InternalCreateSitemap. InternalCreateSitemap
 * records a BuildResult and raises the creating, created or exception events. IsBuilding stays
 * true for the whole build, and BuildingComplete is raised in a finally block, so it fires even
 * when a build throws. The project must have a start URL before either build method is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Cyotek.Analytics.Client;
using Cyotek.Web.Crawler;
using Cyotek.Web.Crawler.DocumentCrawlers;

namespace Cyotek.SitemapCreator
{
  public class SitemapCreator : WebCrawler
  {
    #region Fields

    /// <summary>
    /// Each key is a distinct object that identifies one event's handlers in the Events list; the
    /// static constructor creates them.
    /// </summary>
    private static readonly object _buildingCompleteEventKey;

    private static readonly object _buildingSitemapsEventKey;

    private static readonly object _providerDisabledEventKey;

    private static readonly object _providerExceptionEventKey;

    private static readonly object _sitemapCreatedEventKey;

    private static readonly object _sitemapCreatingEventKey;

    private bool _isBuilding;

    private bool _skipNotRecentlyAnalyzedWarning;

    #endregion

    #region Constructors

    static SitemapCreator()
    {
      _buildingSitemapsEventKey = new object();

      _providerExceptionEventKey = new object();

      _sitemapCreatingEventKey = new object();

      _sitemapCreatedEventKey = new object();

      _buildingCompleteEventKey = new object();

      _providerDisabledEventKey = new object();
    }

    public SitemapCreator()
    {
      // Each crawled HTML page is handled by NavigationHtmlLinkCrawler, and every known meta
      // provider is enabled.
      this.MetaProviders.AddRange(MetaProviderCollection.All);
      this.DocumentCrawlers.Register("text/html", typeof(NavigationHtmlLinkCrawler));
    }

    public SitemapCreator(SitemapCreatorProject project)
      : this()
    {
      // The project becomes the crawler's Settings, which the Project property reads back by
      // casting.
      this.Settings = project;
    }

    #endregion

    #region Events

    [Category("Action")]
    public event EventHandler BuildingComplete
    {
      add { this.Events.AddHandler(_buildingCompleteEventKey, value); }
      remove { this.Events.RemoveHandler(_buildingCompleteEventKey, value); }
    }

    [Category("Action")]
    public event EventHandler BuildingSitemaps
    {
      add { this.Events.AddHandler(_buildingSitemapsEventKey, value); }
      remove { this.Events.RemoveHandler(_buildingSitemapsEventKey, value); }
    }

    [Category("Action")]
    public event EventHandler<SitemapProviderEventArgs> ProviderDisabled
    {
      add { this.Events.AddHandler(_providerDisabledEventKey, value); }
      remove { this.Events.RemoveHandler(_providerDisabledEventKey, value); }
    }

    [Category("Action")]
    public event EventHandler<SitemapProviderExceptionEventArgs> ProviderException
    {
      add { this.Events.AddHandler(_providerExceptionEventKey, value); }
      remove { this.Events.RemoveHandler(_providerExceptionEventKey, value); }
    }

    [Category("Action")]
    public event EventHandler<SitemapProviderEventArgs> SitemapCreated
    {
      add { this.Events.AddHandler(_sitemapCreatedEventKey, value); }
      remove { this.Events.RemoveHandler(_sitemapCreatedEventKey, value); }
    }

    [Category("Action")]
    public event EventHandler<SitemapProviderEventArgs> SitemapCreating
    {
      add { this.Events.AddHandler(_sitemapCreatingEventKey, value); }
      remove { this.Events.RemoveHandler(_sitemapCreatingEventKey, value); }
    }

    #endregion

    #region Properties

    public static string GetRemappedUri(string scheme, string originalUri, string projectUri, string replacementUri)
    {
      StringBuilder sb;
      string result;

      sb = StringBuilderCache.Acquire(16);

      sb.Append(scheme);
      sb.Append(Uri.SchemeDelimiter);

      // When a replacement is set, it is written followed by "/" before the remaining path.
      if (!String.IsNullOrEmpty(replacementUri))
      {
        sb.Append(replacementUri);
        sb.Append("/");
      }

      if (!string.IsNullOrEmpty(originalUri))
      {
        // Only the length of projectUri is used and the prefix is not checked. If projectUri is
        // longer than originalUri, Substring throws.
        sb.Append(originalUri.Substring(projectUri.Length));
      }

      result = StringBuilderCache.GetStringAndRelease(sb);

      return result;
    }

    public bool IsBuilding
    {
      get { return _isBuilding; }
      protected set { _isBuilding = value; }
    }

    public SitemapCreatorProject Project
    {
      // The cast throws if Settings holds a type other than SitemapCreatorProject.
      get { return (SitemapCreatorProject)base.Settings; }
    }

    public IEnumerable<BuildResult> Results
    {
      get { return this.Project.Results; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to skip warning if the project has not been recently analyzed.
    /// </summary>
    /// <value><c>true</c> to skip warning, if not recently analyzed; otherwise, <c>false</c>.</value>
    public bool SkipNotRecentlyAnalyzedWarning
    {
      get { return _skipNotRecentlyAnalyzedWarning; }
      set { _skipNotRecentlyAnalyzedWarning = value; }
    }

    #endregion

    #region Methods

    public BuildResult CreateSitemap(ISitemapProvider provider)
    {
      BuildResult result;

      if (provider == null)
      {
        throw new ArgumentNullException(nameof(provider));
      }

      if (string.IsNullOrEmpty(this.Project.Uri))
      {
        throw new InvalidOperationException("Start URL is required.");
      }

      result = null;

      try
      {
        this.IsBuilding = true;
        this.OnBuildingSitemaps(EventArgs.Empty);

        // Analysis runs only when there is no analysis and no stored link map, so a link map
        // loaded with the project is reused as is.
        if (!this.IsAnalyzed && this.Project.LinkMap.Count == 0)
        {
          this.Analyze();
        }

        // If analysis was canceled or failed and no links exist, nothing is built and null is
        // returned.
        if (this.IsAnalyzed || this.Project.LinkMap.Count != 0)
        {
          this.Canceled = false;

          this.Project.Results = new BuildResultCollection();

          this.InternalCreateSitemap(provider);

          // InternalCreateSitemap adds at most one entry to the freshly cleared collection, so
          // this entry is the result for this provider.
          result = this.Project.Results.FirstOrDefault();
        }
      }
      finally
      {
        this.IsBuilding = false;
        this.OnBuildingComplete(EventArgs.Empty);
      }

      return result;
    }

    public IEnumerable<BuildResult> CreateSitemaps()
    {
      if (string.IsNullOrEmpty(this.Project.Uri))
      {
        throw new InvalidOperationException("Start URL is required.");
      }

      try
      {
        this.Canceled = false;

        this.IsBuilding = true;
        this.OnBuildingSitemaps(EventArgs.Empty);

        // Unlike CreateSitemap, this method re-analyzes unless the warning is skipped or analysis
        // already ran, even when a link map exists.
        if (!(this.SkipNotRecentlyAnalyzedWarning || this.IsAnalyzed))
        {
          this.Analyze();
        }

        // Results are cleared before the link check, so an empty collection is returned when
        // nothing can be built.
        this.Project.Results = new BuildResultCollection();

        if (this.IsAnalyzed || this.Project.LinkMap.Count != 0)
        {
          foreach (ProviderSettings settings in this.Project.Providers.Where(e => e.Enabled))
          {
            ISitemapProvider provider;

            // Enabled settings are matched to providers by name, and providers that cannot be
            // found are skipped.
            provider = SitemapProviderCollection.All[settings.Name];

            if (provider != null)
            {
              this.InternalCreateSitemap(provider);
            }

            // Cancellation is checked only between providers. An unhandled provider exception also
            // ends the loop and propagates to the caller.
            if (this.IsCancelRequestPending)
            {
              break;
            }
          }
        }
      }
      finally
      {
        this.IsBuilding = false;
        this.OnBuildingComplete(EventArgs.Empty);
      }

      return this.Project.Results;
    }

    public void DisableMissingProviders()
    {
      // Finds enabled settings whose name matches no known provider, ignoring case. Each one is
      // turned off, the project is marked dirty, and ProviderDisabled is raised for it.
      foreach (ProviderSettings settings in this.Project.Providers.Where(e => e.Enabled && !SitemapProviderCollection.All.Any(p => p.Name.Equals(e.Name, StringComparison.InvariantCultureIgnoreCase))))
      {
        settings.Enabled = false;

        this.Project.IsDirty = true;

        this.OnProviderDisabled(new SitemapProviderEventArgs(settings.Name));
      }
    }

    public string GetRemappedUri(string scheme)
    {
      // With an empty original URI, the result is the scheme root, plus the replacement and "/"
      // when one is set.
      return this.GetRemappedUri(scheme, string.Empty);
    }

    public string GetRemappedUri(string scheme, string originalUri)
    {
      return GetRemappedUri(scheme, originalUri, this.Project.Uri, this.Project.UriReplacement);
    }

    protected override bool Crawl(bool forceDownload)
    {
      // Feature logging is skipped when there is no current journal or it has no "features" key
      // list.
      this.LogFeatures(Journal.Current?.KeyList("features"));

      return base.Crawl(forceDownload);
    }

    protected virtual BuildResult InternalCreateSitemap(ISitemapProvider provider)
    {
      BuildResult result;
      bool failed;

      // The timestamp is taken before the provider runs, so it marks the start of the build.
      result = new BuildResult(provider) { Timestamp = DateTime.UtcNow };
      failed = false;

      this.OnSitemapCreating(new SitemapProviderEventArgs(provider));

      try
      {
        // The provider's options come from the project's settings entry with the same name as the
        // provider.
        provider.Build(this, this.Project, this.Project.Providers[provider.Name].Values);

        result.Success = true;
        result.Files = provider.Files.ToArray();
      }
      catch (Exception ex)
      {
        SitemapProviderExceptionEventArgs exceptionEventArgs;

        result.Exception = ex;
        failed = true;

        exceptionEventArgs = new SitemapProviderExceptionEventArgs(provider, ex);

        this.OnProviderException(exceptionEventArgs);

        // If no handler marks the exception as handled, it is rethrown. The result is then never
        // added to Results, and SitemapCreated is not raised.
        if (!exceptionEventArgs.ExceptionHandled)
        {
          throw;
        }
      }

      // A handled failure is still stored, with its Exception set, so callers can see which
      // provider failed.
      this.Project.Results.Add(result);
      this.Project.IsDirty = true;

      if (!failed)
      {
        this.OnSitemapCreated(new SitemapProviderEventArgs(provider));
      }

      return result;
    }

    protected override void OnAnalyzing(EventArgs e)
    {
      // Analysis run through this class always updates last-downloaded timestamps before the base
      // raises the event.
      this.UpdateLastDownloadedTimestamps = true;

      base.OnAnalyzing(e);
    }

    protected virtual void OnBuildingComplete(EventArgs e)
    {
      EventHandler handler;

      // Handlers are looked up by their static key, and the event is raised only when at least one
      // handler is registered.
      handler = (EventHandler)this.Events[_buildingCompleteEventKey];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnBuildingSitemaps(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_buildingSitemapsEventKey];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnProviderDisabled(SitemapProviderEventArgs e)
    {
      EventHandler<SitemapProviderEventArgs> handler;

      handler = (EventHandler<SitemapProviderEventArgs>)this.Events[_providerDisabledEventKey];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnProviderException(SitemapProviderExceptionEventArgs e)
    {
      EventHandler<SitemapProviderExceptionEventArgs> handler;

      handler = (EventHandler<SitemapProviderExceptionEventArgs>)this.Events[_providerExceptionEventKey];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnSitemapCreated(SitemapProviderEventArgs e)
    {
      EventHandler<SitemapProviderEventArgs> handler;

      handler = (EventHandler<SitemapProviderEventArgs>)this.Events[_sitemapCreatedEventKey];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnSitemapCreating(SitemapProviderEventArgs e)
    {
      EventHandler<SitemapProviderEventArgs> handler;

      handler = (EventHandler<SitemapProviderEventArgs>)this.Events[_sitemapCreatingEventKey];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    private void LogFeatures(KeyList keyList)
    {
      if (keyList != null)
      {
        SitemapCreatorProject project;

        project = (SitemapCreatorProject)this.Settings;

        // Records these four project settings under the journal's feature key list.
        Session.LogFeature(keyList, "HonorCanonicalUris", project.HonorCanonicalUris);
        Session.LogFeature(keyList, "ForceReadOnlyOverwrite", project.ForceReadOnlyOverwrite);
        Session.LogFeature(keyList, "UriReplacement", project.UriReplacement);
        Session.LogFeature(keyList, "TitleReplacement", project.TitleReplacement);
      }
    }

    #endregion
  }
}
