/*
 * Tree node context command that shows the link properties for the selected node's address, using
 * the shared helper.
 */
using System;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class UriNodeLinkPropertiesCommand : CrawlerTreeViewUriCommand
  {
    #region Constructors

    public UriNodeLinkPropertiesCommand(string name, TreeView control)
      : base(name, control, Cyotek.ApplicationServices.ContextBehaviours.ItemSelect)
    {
      this.SmallImageName = Icons.Link;
      this.Text = WebCrawlerCrawlerStrings.UriNodeLinkPropertiesCommandText;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(Uri uri)
    {
      WebCrawlerUiHelpers.ShowLinkInfoProperties(uri);
    }

    #endregion Methods
  }
}
