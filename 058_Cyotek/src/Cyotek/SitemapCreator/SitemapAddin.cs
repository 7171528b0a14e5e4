/*
 * Base for add-ins that exposes the running application and the current project as typed values,
 * read from ServiceManager.Current on every access.
 */
using Cyotek.ApplicationServices;
using Cyotek.Web.Crawler;

namespace Cyotek.SitemapCreator
{
  public abstract class SitemapAddin : AddinBase
  {
    public ISitemapCreatorApplication Application
    {
      get { return (ISitemapCreatorApplication)ServiceManager.Current.Application; }
    }

    public SitemapCreatorProject Project
    {
      get { return (SitemapCreatorProject)ServiceManager.Current.GetService<WebCrawlerProject>(); }
    }
  }
}
