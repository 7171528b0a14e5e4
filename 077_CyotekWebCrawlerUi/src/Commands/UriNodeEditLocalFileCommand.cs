/*
 * Tree node context command that opens the selected node's downloaded local file for editing. It
 * finds the file through the project's link map.
 */
using System;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using TreeView = System.Windows.Forms.TreeView;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class UriNodeEditLocalFileCommand : CrawlerTreeViewUriCommand
  {
    #region Constructors

    public UriNodeEditLocalFileCommand(string name, TreeView control)
      : base(name, control, Cyotek.ApplicationServices.ContextBehaviours.ItemSelect)
    {
      this.SmallImageName = Icons.File;
      this.Text = WebCrawlerCrawlerStrings.UriNodeEditLocalFileCommandText;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(Uri uri)
    {
      LinkInfo linkInfo;

      // The Uri itself is the key. An address missing from the map shows the "not found" warning,
      // with the address in the message.
      if (this.Settings.LinkMap.TryGetValue(uri, out linkInfo))
      {
        // A known entry with a null or empty LocalFileName gets a separate "no local file" warning
        // instead of the editor.
        if (!string.IsNullOrEmpty(linkInfo.LocalFileName))
        {
          WebCrawlerUiHelpers.EditFile(linkInfo);
        }
        else
        {
          MessageWindow.Warn(string.Format(WebCrawlerCrawlerStrings.UriNoLocalFileAvailableMessage, uri), Cyotek.AssemblyHelpers.GetProductName());
        }
      }
      else
      {
        MessageWindow.Warn(string.Format(WebCrawlerCrawlerStrings.UriNodeMatchLocalFileNotFoundMessage, uri), Cyotek.AssemblyHelpers.GetProductName());
      }
    }

    #endregion Methods
  }
}
