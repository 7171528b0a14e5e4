/*
 * Tree node context command that opens the selected node's address with the system's default
 * handler.
 */
using System;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using TreeView = System.Windows.Forms.TreeView;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class UriNodeOpenUrlCommand : CrawlerTreeViewUriCommand
  {
    #region Constructors

    public UriNodeOpenUrlCommand(string name, TreeView control)
      : base(name, control, Cyotek.ApplicationServices.ContextBehaviours.ItemSelect)
    {
      this.SmallImageName = Icons.OpenInBrowser;
      this.Text = WebCrawlerCrawlerStrings.UriListOpenUrlCommandText;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(Uri uri)
    {
      // The Uri object goes straight to OpenUrl without the ToRawString conversion the list view
      // variant applies.
      ProcessHelpers.OpenUrl(uri);
    }

    #endregion Methods
  }
}
