/*
 * List view context command that opens each selected row's downloaded local file with its default
 * program. It looks each address up in the project's link map, and warns when there is no entry or
 * no saved file.
 */
using System;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using ListView = System.Windows.Forms.ListView;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class UriListOpenLocalFileCommand : CrawlerListViewCommand
  {
    #region Constructors

    public UriListOpenLocalFileCommand(string name, ListView control)
      : base(name, control, Cyotek.ApplicationServices.ContextBehaviours.MultiSelect)
    {
      this.SmallImageName = Icons.File;
      this.Text = WebCrawlerCrawlerStrings.UriNodeOpenLocalFileCommandText;
    }

    #endregion Constructors

    #region Methods

    protected override void Execute(CrawlerListViewItem[] items)
    {
      LinkInfoCollection linkInfos;

      // The link map is read once into a local before the loop, and the same collection is used
      // for every row.
      linkInfos = this.Settings.LinkMap;

      for (int index = 0; index < items.Length; index++)
      {
        CrawlerListViewItem item;
        LinkInfo linkInfo;
        Uri uri;

        item = items[index];
        uri = item.GetUri();

        // A missing key leads to the "not found" warning. A found entry still needs a non-empty
        // LocalFileName before anything is launched.
        if (linkInfos.TryGetValue(uri, out linkInfo))
        {
          if (!string.IsNullOrEmpty(linkInfo.LocalFileName))
          {
            // No exception from this launch is caught here, so a failure stops the loop and the
            // rows after it are not opened.
            ProcessHelpers.StartProcess(linkInfo.LocalFileName);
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
    }

    #endregion Methods
  }
}
