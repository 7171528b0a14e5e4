/*
 * Opens the rule test dialog for the current project, where the user can see which rules apply to
 * a URL. The dialog is disposed after Run returns.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public sealed class TestRulesCommand : CrawlerCommand
  {
    #region Constructors

    public TestRulesCommand()
      : base("TestRulesCommand.NameOverride")
    {
      this.Text = "&Test Rules...";
      this.ToolTipText = "Test to see which rules are applied to a URL";
      this.SmallImageName = "TestRuleIcon16";
    }

    #endregion

    #region Overridden Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      using (TestRuleDialog form = new TestRuleDialog(this.Settings))
      {
        form.Run();
      }
    }

    #endregion
  }
}
