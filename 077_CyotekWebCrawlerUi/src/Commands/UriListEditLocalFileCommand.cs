/*
 * List view context command that opens each selected row's downloaded local file for editing. Each
 * address is looked up in the project's link map, and a warning is shown when the address is
 * unknown or has no local file.
 */
using System;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using ListView = System.Windows.Forms.ListView;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class UriListEditLocalFileCommand : CrawlerListViewCommand
  {
    #region Constructors

    public UriListEditLocalFileCommand(string name, ListView control)
      : base(name, control, Cyotek.ApplicationServices.ContextBehaviours.MultiSelect)
    {
      this.SmallImageName = Icons.Edit;
      this.Text = WebCrawlerCrawlerStrings.UriNodeEditLocalFileCommandText;
    }

    #endregion Constructors

    #region Methods

    protected override void Execute(CrawlerListViewItem[] items)
    {
      // Each row is handled on its own, so a selection of five rows with no local files shows five
      // separate warnings, one after another.
      for (int index = 0; index < items.Length; index++)
      {
        CrawlerListViewItem item;
        LinkInfo linkInfo;
        Uri uri;

        item = items[index];
        uri = item.GetUri();

        // The link map is keyed by Uri. An address that appears in the list but has no entry falls
        // through to the "not found" warning.
        if (this.Settings.LinkMap.TryGetValue(uri, out linkInfo))
        {
          // An entry can exist with a null or empty LocalFileName, meaning the address is known
          // but has no saved file. That case gets its own message.
          if (!string.IsNullOrEmpty(linkInfo.LocalFileName))
          {
            // Editing is handed to the shared helper along with the whole LinkInfo, not just the
            // file name.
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
    }

    #endregion Methods
  }
}
