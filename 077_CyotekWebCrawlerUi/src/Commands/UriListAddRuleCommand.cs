/*
 * List view context command that asks the shared AddRuleCommand to add a rule for each selected
 * row's address. It allows multiple selection.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class UriListAddRuleCommand : CrawlerListViewCommand
  {
    #region Constructors

    public UriListAddRuleCommand(string name, ListView control)
      : base(name, control, Cyotek.ApplicationServices.ContextBehaviours.MultiSelect)
    {
      this.SmallImageName = Icons.WhiteList;
      this.Text = WebCrawlerCrawlerStrings.UriOptionsAddRuleCommandText;
    }

    #endregion Constructors

    #region Methods

    protected override void Execute(CrawlerListViewItem[] items)
    {
      ICommand command;

      // AddRuleCommand is fetched once before the loop. Each selected row then runs it separately,
      // so three selected rows mean three executions.
      command = ServiceManager.Current.CommandManager[typeof(AddRuleCommand)];

      for (int index = 0; index < items.Length; index++)
      {
        CrawlerListViewItem item;

        item = items[index];

        // The Uri object from GetUri() is passed as it is, while the tree node variant passes the
        // raw string.
        command.Execute(CommandSource.None, item.GetUri());
      }
    }

    #endregion Methods
  }
}
