/*
 * Abstract, auto-loaded base for sitemap commands. It gives subclasses typed access to the main
 * form, the SitemapCreator service and the current project, and each is fetched again on every
 * access.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.SitemapCreator.ApplicationServices
{
  [AutoLoad]
  public abstract class SitemapCreatorCommand : CommandBase
  {
    #region Constructors

    protected SitemapCreatorCommand(string name)
      : base(name)
    {
    }

    #endregion Constructors

    #region Properties

    public ISitemapCreatorApplication Application
    {
      // The main form is cast directly, so it must implement ISitemapCreatorApplication.
      get => (ISitemapCreatorApplication)base.Application.MainForm;
    }

    public SitemapCreator Builder
    {
      get => (SitemapCreator)this.ServiceContainer.GetService(typeof(SitemapCreator));
    }

    public SitemapCreatorProject Project
    {
      // The project is looked up under the WebCrawlerProject type and then cast, so a registered
      // project of another type throws InvalidCastException.
      get => (SitemapCreatorProject)this.ServiceContainer.GetService(typeof(Cyotek.Web.Crawler.WebCrawlerProject));
    }

    #endregion Properties
  }
}
