/*
 * A list view command that looks up each item's URI in the project's link map and opens the
 * downloaded local file in Windows Explorer. A warning is shown for each item whose URI is missing
 * from the map or has no local file name. After a warning, the loop moves on to the next item.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Web.Crawler.Resources;
using Cyotek.Windows.Forms;
using ListView = System.Windows.Forms.ListView;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class UriListOpenLocalFolderCommand : CrawlerListViewCommand
  {
    public UriListOpenLocalFolderCommand(string name, ListView control)
      : base(name, control, ContextBehaviours.Items)
    {
      this.SmallImageName = "IconOpenFolder16";
      this.Text = "Open local file location";
    }

    protected override void Execute(CrawlerListViewItem[] items)
    {
      LinkInfoCollection linkMap;

      linkMap = this.Settings.LinkMap;

      for (int i = 0; i < items.Length; i++)
      {
        Uri uri;

        uri = items[i].GetUri();

        if (linkMap.TryGetValue(uri, out LinkInfo info))
        {
          // A map entry whose LocalFileName is null or empty gets the not-on-disk warning instead
          // of an Explorer call.
          if (!string.IsNullOrEmpty(info.LocalFileName))
          {
            WindowsExplorer.OpenFileInExplorer(info.LocalFileName);
          }
          else
          {
            MessageWindow.Warn(string.Format(ErrorMessages.ResourceUriNotFoundOnDisk, uri), AssemblyHelpers.GetProductName());
          }
        }
        else
        {
          MessageWindow.Warn(string.Format(ErrorMessages.ResourceUriNotFound, uri), AssemblyHelpers.GetProductName());
        }
      }
    }
  }
}
