/*
 * Tree node context command that asks the shared AddRuleCommand to add a rule for the selected
 * node's address.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class UriNodeAddRuleCommand : CrawlerTreeViewUriCommand
  {
    #region Constructors

    public UriNodeAddRuleCommand(string name, TreeView control)
      : base(name, control, Cyotek.ApplicationServices.ContextBehaviours.ItemSelect)
    {
      this.SmallImageName = Icons.WhiteList;
      this.Text = WebCrawlerCrawlerStrings.UriNodeAddRuleCommandText;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(Uri uri)
    {
      // The raw string form of the address is passed, not the Uri object that the list view
      // variant passes.
      ServiceManager.Current.CommandManager[typeof(AddRuleCommand)].Execute(CommandSource.None, uri.ToRawString());
    }

    #endregion Methods
  }
}
