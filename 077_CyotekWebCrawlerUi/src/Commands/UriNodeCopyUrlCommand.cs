/*
 * Tree node context command that copies the selected node's address to the clipboard as text.
 */
using System;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using TreeView = System.Windows.Forms.TreeView;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class UriNodeCopyUrlCommand : CrawlerTreeViewUriCommand
  {
    #region Constructors

    public UriNodeCopyUrlCommand(string name, TreeView control)
      : base(name, control, Cyotek.ApplicationServices.ContextBehaviours.ItemSelect)
    {
      this.SmallImageName = Icons.Copy;
      this.Text = WebCrawlerCrawlerStrings.UriListCopyUrlCommandText;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(Uri uri)
    {
      // ToRawString gives the text that is copied, rather than the Uri's default ToString.
      ClipboardHelpers.CopyText(uri.ToRawString());
    }

    #endregion Methods
  }
}
