/*
 * Context command for a single list row that opens the link relationship view. It forwards the
 * row's address to the shared ViewLinkJoinsCommand.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class UriListLinkMapCommand : CrawlerListViewCommand
  {
    #region Constructors

    public UriListLinkMapCommand(string name, ListView control)
      : base(name, control, Cyotek.ApplicationServices.ContextBehaviours.ItemSelect)
    {
      this.SmallImageName = Icons.Relationship;
      this.Text = WebCrawlerCrawlerStrings.UriNodeLinkMapCommandText;
    }

    #endregion Constructors

    #region Methods

    protected override void Execute(CrawlerListViewItem item)
    {
      // The command is looked up on every execution and receives the Uri object from GetUri().
      ServiceManager.Current.CommandManager[typeof(ViewLinkJoinsCommand)].Execute(CommandSource.None, item.GetUri());
    }

    #endregion Methods
  }
}
