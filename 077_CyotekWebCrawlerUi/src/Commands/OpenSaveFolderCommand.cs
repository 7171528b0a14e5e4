/*
 * Opens a folder in the system file browser, falling back to the project's save folder when no
 * path is given.
 */
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class OpenSaveFolderCommand : CrawlerCommand
  {
    #region Constructors

    public OpenSaveFolderCommand()
     : base("OpenSaveFolder")
    {
      this.SmallImageName = "Folder16";
      this.Text = Strings.OpenSaveFolderCommand_Text;
    }

    #endregion Constructors

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // With no arguments the project's SaveFolder is used. Otherwise only arguments[0] is taken
      // and converted with ToString, so a null first argument throws NullReferenceException.
      WindowsExplorer.OpenFolderInExplorer(arguments.Length == 0 ? this.Settings.SaveFolder : arguments[0].ToString());
    }
  }
}
