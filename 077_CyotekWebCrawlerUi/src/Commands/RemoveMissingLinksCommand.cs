/*
 * Opens the dialog for removing unwanted entries from the crawler's list of missing links. The
 * dialog is given the project registered with the service manager.
 */
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class RemoveMissingLinksCommand : CrawlerCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RemoveMissingLinksCommand"/> class.
    /// </summary>
    public RemoveMissingLinksCommand()
      : base("RemoveMissingLinksCommand.NameOverride")
    {
      this.Text = "Remove Missing Resources...";
      this.Description = "Removes unwanted resources from the crawler's list of missing links";
    }

    #endregion

    #region Overridden Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      using (RemoveMissingLinksDialog form = new RemoveMissingLinksDialog())
      {
        // The project comes from ServiceManager, not the command's Settings property. The dialog
        // is disposed once Run returns.
        form.Project = ServiceManager.Current.GetService<WebCrawlerProject>();
        form.Run();
      }
    }

    #endregion
  }
}
