/*
 * List view context command that opens each selected row's address with the system's default
 * handler. It skips the link map entirely.
 */
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using ListView = System.Windows.Forms.ListView;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class UriListOpenUrlCommand : CrawlerListViewCommand
  {
    #region Constructors

    public UriListOpenUrlCommand(string name, ListView control)
      : base(name, control, Cyotek.ApplicationServices.ContextBehaviours.MultiSelect)
    {
      this.SmallImageName = Icons.OpenInBrowser;
      this.Text = WebCrawlerCrawlerStrings.UriListOpenUrlCommandText;
    }

    #endregion Constructors

    #region Methods

    protected override void Execute(CrawlerListViewItem[] items)
    {
      // One process is started per selected row, so selecting four rows launches four times. No
      // exception from a launch is caught.
      for (var i = 0; i < items.Length; i++)
      {
        // The address comes from the item's Uri property as a raw string.
        ProcessHelpers.StartProcess(items[i].Uri.ToRawString());
      }
    }

    #endregion Methods
  }
}
