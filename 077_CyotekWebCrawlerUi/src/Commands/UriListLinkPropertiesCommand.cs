/*
 * Context command for a single list row that shows the properties of the link at the row's
 * address, using the shared helper.
 */
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class UriListLinkPropertiesCommand : CrawlerListViewCommand
  {
    #region Constructors

    public UriListLinkPropertiesCommand(string name, ListView control)
      : base(name, control, Cyotek.ApplicationServices.ContextBehaviours.ItemSelect)
    {
      this.SmallImageName = Icons.Link;
      this.Text = WebCrawlerCrawlerStrings.UriListLinkPropertiesCommandText;
    }

    #endregion Constructors

    #region Methods

    protected override void Execute(CrawlerListViewItem item)
    {
      WebCrawlerUiHelpers.ShowLinkInfoProperties(item.GetUri());
    }

    #endregion Methods
  }
}
