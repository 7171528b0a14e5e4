/*
 * Abstract base for text-valued commands. It resolves the crawler project from the service
 * container on demand and takes its images from the assembly that contains CrawlerCommand.
 */
using System.Reflection;
using Cyotek.ApplicationServices;
using Cyotek.Web.Crawler.Resources;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  [AutoLoadAttribute]
  public abstract class CrawlerTextCommand : TextCommandBase
  {
    #region Constructors

    protected CrawlerTextCommand(string name)
      : base(name)
    { }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// SettingsSaveFolderCommand checks this for null before writing to it.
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
