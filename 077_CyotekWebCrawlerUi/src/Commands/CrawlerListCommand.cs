/*
 * Abstract base for list commands. It adds a live lookup of the crawler project from the service
 * container and points image loading at the assembly that contains CrawlerCommand.
 */
using System.Reflection;
using Cyotek.ApplicationServices;
using Cyotek.Web.Crawler.Resources;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  [AutoLoadAttribute]
  public abstract class CrawlerListCommand : ListCommandBase
  {
    #region Constructors

    protected CrawlerListCommand(string name)
      : base(name)
    { }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Fetched from the service container on each access and never cached.
    /// </summary>
    public WebCrawlerProject Settings
    {
      get { return (WebCrawlerProject)this.ServiceContainer.GetService(typeof(WebCrawlerProject)); }
    }

    #endregion Properties

    protected override Assembly ImageResourceAssembly
    {
      get { return Assembly.GetAssembly(typeof(CrawlerCommand)); }
    }
  }
}
