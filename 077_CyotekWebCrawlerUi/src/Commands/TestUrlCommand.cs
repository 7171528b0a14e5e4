/*
 * Opens the URL test dialog on the current project so a batch of URLs can be checked to see which
 * ones are let in. The dialog is disposed once Run returns.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  [AutoLoad]
  public class TestUrlCommand : CrawlerCommand
  {
    #region Constructors

    public TestUrlCommand()
      : base("TestUrlCommand.NameOverride")
    {
      this.Text = "&Test URLs...";
      this.ToolTipText = "Test a batch of URLs to see which ones are let in";
      this.SmallImageName = "TestUriIcon16";
    }

    #endregion

    #region Overridden Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      using (TestUrlDialog form = new TestUrlDialog(this.Settings))
      {
        form.Run();
      }
    }

    #endregion
  }
}
