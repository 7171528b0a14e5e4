/*
 * List view command that sends each selected item's URI to the registered ViewWebsiteSizeCommand,
 * with the source marked as a list.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class UriListViewSizeCommand : CrawlerListViewCommand
  {
    #region Constructors

    /// <summary>
    /// Both flags are passed so that the command is disabled when nothing is selected and when
    /// several items are selected.
    /// </summary>
    public UriListViewSizeCommand(string name, ListView control)
      : base(name, control, ContextBehaviours.DisableWithNoSelection | ContextBehaviours.DisableWithMultipleSelection)
    {
      this.Text = Strings.UriListViewSizeCommand_Text;
    }

    #endregion Constructors

    #region Methods

    protected override void Execute(CrawlerListViewItem[] items)
    {
      // Looked up by type once per run and reused for every item in the loop.
      ICommand command = ServiceManager.Current.CommandManager[typeof(ViewWebsiteSizeCommand)];

      for (int index = 0; index < items.Length; index++)
      {
        CrawlerListViewItem item;

        item = items[index];

        command.Execute(CommandSource.List, item.GetUri());
      }
    }

    #endregion Methods
  }
}
