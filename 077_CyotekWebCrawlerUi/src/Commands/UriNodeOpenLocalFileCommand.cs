/*
 * Tree node context command that opens the selected node's downloaded local file with its default
 * program. It resolves the file through the project's link map, and a null address also falls back
 * to a warning.
 */
using System;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using TreeView = System.Windows.Forms.TreeView;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class UriNodeOpenLocalFileCommand : CrawlerTreeViewUriCommand
  {
    #region Constructors

    public UriNodeOpenLocalFileCommand(string name, TreeView control)
      : base(name, control, Cyotek.ApplicationServices.ContextBehaviours.ItemSelect)
    {
      this.SmallImageName = Icons.File;
      this.Text = WebCrawlerCrawlerStrings.UriNodeOpenLocalFileCommandText;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(Uri uri)
    {
      LinkInfo linkInfo;

      // The null check comes before the lookup, so a null address never reaches TryGetValue. It
      // takes the "not found" branch instead, and string.Format shows it as empty text.
      if (uri != null && this.Settings.LinkMap.TryGetValue(uri, out linkInfo))
      {
        if (!string.IsNullOrEmpty(linkInfo.LocalFileName))
        {
          // No exception from this launch is caught here, so a failure surfaces to whoever called
          // the command.
          ProcessHelpers.StartProcess(linkInfo.LocalFileName);
        }
        else
        {
          // The entry exists but has a null or empty LocalFileName, so there is nothing to launch.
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
