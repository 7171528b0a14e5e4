/*
 * Restores the main window from the system tray.
 */
using System.Windows.Forms;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Commands
{
  public class ShowCommand : CopyToolsCommand
  {
    #region  Constructors

    public ShowCommand()
      : base("copytools-show")
    {
      this.Text = Strings.ShowCommandTitle;
      this.ToolTipText = Strings.ShowCommand_Tip;
    }

    #endregion

    #region  Methods

    /// <summary>
    /// Unlike CopyToolsGuiCommand, this calls RestoreFromTray without checking IsMinimizedToTray.
    /// It assumes the main form is a BaseApplicationForm.
    /// </summary>
    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      ((BaseApplicationForm)this.Application.MainForm).RestoreFromTray();
    }

    #endregion
  }
}
