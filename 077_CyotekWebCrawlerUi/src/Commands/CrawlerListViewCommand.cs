/*
 * Abstract base for commands bound to a ListView of CrawlerListViewItem rows. It forwards the
 * name, control and context behaviours to the generic list view command base, exposes the current
 * crawler project, and loads images from the assembly of CrawlerCommand.
 */
using System.Reflection;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Web.Crawler.Resources;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public abstract class CrawlerListViewCommand : ListViewCommand<CrawlerListViewItem>
  {
    #region Constructors

    protected CrawlerListViewCommand(string name, ListView control, ContextBehaviours behaviour)
      : base(name, control, behaviour)
    { }

    #endregion Constructors

    #region Properties

    public WebCrawlerProject Settings
    {
      get { return (WebCrawlerProject)this.ServiceContainer.GetService(typeof(WebCrawlerProject)); }
    }

    #endregion Properties

    /// <summary>
    /// Sealed, so subclasses cannot change this overload and keep whatever the base does with the
    /// control. UriListViewSizeCommand overrides the item-array overload instead.
    /// </summary>
    protected sealed override void Execute(ListView listView)
    {
      base.Execute(listView);
    }

    protected override Assembly ImageResourceAssembly
    {
      get { return Assembly.GetAssembly(typeof(CrawlerCommand)); }
    }
  }
}
