/*
 * A command that opens a size report dialog over the project's link map and disposes of it once
 * Run returns.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class ViewWebsiteSizeCommand : CrawlerCommand
  {
    #region Constructors

    public ViewWebsiteSizeCommand()
      : base("ResourceWebsiteSize")
    {
      this.Text = "View &website file size";
      this.ToolTipText = "View information about the total size of the local website";
      this.SmallImageName = "IconSizeReport16";
    }

    #endregion

    #region Overrides

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The link map goes to the dialog as it is, with no validation or empty check first.
      using (LinkMapSizeReportDialog dialog = new LinkMapSizeReportDialog(this.Settings.LinkMap))
      {
        dialog.Run();
      }
    }

    #endregion
  }
}
