/*
 * Abstract base for file commands in the crawler UI. It passes the name, dialog title, filter and
 * default extension straight to the file command base, and adds access to the current crawler
 * project through the command's service container.
 */
using System.Reflection;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Web.Crawler.Resources;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  [AutoLoadAttribute]
  public abstract class CrawlerFileCommand : FileCommand
  {
    #region Constructors

    protected CrawlerFileCommand(string name, string dialogTitle, string filter, string defaultExtension)
      : base(name, dialogTitle, filter, defaultExtension)
    { }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Looked up in the service container on every read rather than stored, so it follows whichever
    /// project the container currently holds.
    /// </summary>
    public WebCrawlerProject Settings
    {
      get { return (WebCrawlerProject)this.ServiceContainer.GetService(typeof(WebCrawlerProject)); }
    }

    #endregion Properties

    /// <summary>
    /// Images load from the assembly that holds CrawlerCommand, which is the same image source the
    /// other crawler command bases use.
    /// </summary>
    protected override Assembly ImageResourceAssembly
    {
      get { return Assembly.GetAssembly(typeof(CrawlerCommand)); }
    }
  }
}
