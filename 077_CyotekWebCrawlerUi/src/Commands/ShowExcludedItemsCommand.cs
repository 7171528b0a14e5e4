/*
 * Toggle command that keeps its Selected state and the project's ShowExcludedItems setting in
 * step. Running it flips Selected, and the change handler writes that value to the project. After
 * a file is opened or created, the setting is read back into the command.
 */
using System;
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class ShowExcludedItemsCommand : CrawlerCommand
  {
    #region Constructors

    public ShowExcludedItemsCommand()
      : base("ShowExcludedItems")
    {
      this.Text = Strings.ShowExcludedItemsCommand_Text;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      this.Selected = !this.Selected;
    }

    /// <summary>
    /// The handlers are attached here rather than in the constructor, so file events raised before
    /// OnInitialize runs are not mirrored.
    /// </summary>
    protected override void OnInitialize(StartupMode initializationMode)
    {
      base.OnInitialize(initializationMode);

      this.Application.FileOpened += this.Application_Events;
      this.Application.FileCreated += this.Application_Events;
    }

    protected override void OnSelectedChanged(EventArgs e)
    {
      base.OnSelectedChanged(e);

      // Reads Settings without a null check, so a project must be registered before Selected
      // changes.
      this.Settings.ShowExcludedItems = this.Selected;
    }

    private void Application_Events(object sender, EventArgs e)
    {
      // Shared handler for both FileOpened and FileCreated, which loads the new project's flag
      // into the toggle.
      this.Selected = this.Settings.ShowExcludedItems;
    }

    #endregion Methods
  }
}
