/*
 * Exports the current project's link map to CSV through an export dialog. When the map is null or
 * empty, it shows an information message saying there is nothing to export.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class ExportLinkMapToCsvCommand : CrawlerCommand
  {
    #region Constructors

    public ExportLinkMapToCsvCommand()
      : base("ExportLinkMapToCsv")
    {
      this.Text = Strings.ExportLinkMapToCsvCommand_Text;
    }

    #endregion Constructors

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      LinkInfoCollection links = this.Settings.LinkMap;

      // A null map and an empty collection both lead to the message box instead of the dialog.
      if (links != null && links.Count != 0)
      {
        // The dialog gets the whole project and the application's current file name, and it is
        // disposed once Run returns.
        using (CsvExportDialog dialog = new CsvExportDialog(this.Settings, this.Application.FileName))
        {
          dialog.Run();
        }

      }
      else
      {
        MessageWindow.Show(Strings.ExportLinkMapsToCsvCommand_NoLinksMessage, Strings.ExportLinkMapsToCsvCommand_Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
    }
  }
}
