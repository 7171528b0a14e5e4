/*
 * Tree node context command that opens the link relationship view for the selected node's address,
 * through the shared ViewLinkJoinsCommand.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class UriNodeLinkMapCommand : CrawlerTreeViewUriCommand
  {
    #region Constructors

    public UriNodeLinkMapCommand(string name, TreeView control)
      : base(name, control, Cyotek.ApplicationServices.ContextBehaviours.ItemSelect)
    {
      this.SmallImageName = Icons.Relationship;
      this.Text = WebCrawlerCrawlerStrings.UriNodeLinkMapCommandText;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(Uri uri)
    {
      // The Uri object is passed as it is. The list view variant also passes a Uri, from GetUri().
      ServiceManager.Current.CommandManager[typeof(ViewLinkJoinsCommand)].Execute(CommandSource.None, uri);
    }

    #endregion Methods
  }
}
