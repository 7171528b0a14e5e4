using System;
using System.Reflection;
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler
{
  [AutoLoad]
  public abstract class CrawlerCommand : CommandBase
  {
    #region Constructors

    protected CrawlerCommand(String name)
      : base(name)
    {
    }
    #endregion
    #region Properties

    /// <summary>Longer text of the command (a status bar hint), set by the crawler UI commands.</summary>
    public string Description { get; set; }

    public WebCrawlerProject Settings
    {
      get
      {
        return (WebCrawlerProject)this.ServiceContainer.GetService(typeof(WebCrawlerProject));
      }
    }

    protected override Assembly ImageResourceAssembly
    {
      // Uses this library's assembly even for commands derived elsewhere, so their images always
      // load from here.
      get { return Assembly.GetAssembly(typeof(CrawlerCommand)); }
    }

    #endregion
  }
}
