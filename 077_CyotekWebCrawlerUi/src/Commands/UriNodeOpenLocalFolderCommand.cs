/*
 * Tree node context command that shows the selected node's downloaded file in Windows Explorer. It
 * resolves the file through the project's link map.
 */
using System;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using TreeView = System.Windows.Forms.TreeView;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class UriNodeOpenLocalFolderCommand : CrawlerTreeViewUriCommand
  {
    #region Constructors

    public UriNodeOpenLocalFolderCommand(string name, TreeView control)
      : base(name, control, Cyotek.ApplicationServices.ContextBehaviours.ItemSelect)
    {
      this.SmallImageName = Icons.Folder;
      this.Text = WebCrawlerCrawlerStrings.UriNodeOpenLocalFolderCommandText;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(Uri uri)
    {
      LinkInfo linkInfo;

      // Unlike the open-local-file variant, there is no null check before this lookup.
      if (this.Settings.LinkMap.TryGetValue(uri, out linkInfo))
      {
        if (!string.IsNullOrEmpty(linkInfo.LocalFileName))
        {
          // The file path is passed rather than its folder, so the containing folder is the one
          // that opens in Explorer.
          WindowsExplorer.OpenFileInExplorer(linkInfo.LocalFileName);
        }
        else
        {
          // A known address with an empty file name gets this message, while an unknown address
          // gets the "not found" message below.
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
