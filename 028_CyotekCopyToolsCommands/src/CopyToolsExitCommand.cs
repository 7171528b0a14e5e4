/*
 * Depending on a settings flag, either exits the program or collapses the main window to the tray.
 * It listens for settings changes so that its menu text always names whichever action it will
 * take.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Commands
{
  public class CopyToolsExitCommand : CopyToolsCommand
  {
    #region  Constructors

    public CopyToolsExitCommand()
      : base("copytools-exit")
    {
      this.Text = Strings.CopyToolsExitCommand_Title;
      this.ToolTipText = Strings.CopyToolsExitCommand_Tip;
    }

    #endregion

    #region  Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The flag is read at the moment the command runs, so a settings change affects the next use
      // without re-creating the command.
      if (this.Application.Settings.ExitIfApplicationWindowClosed)
      {
        System.Windows.Forms.Application.Exit();
      }
      else
      {
        ((BaseApplicationForm)this.Application.MainForm).CollapseToTray();
      }
    }

    public override void InitializationComplete()
    {
      base.InitializationComplete();
      this.Application.SettingsChanged += this.this_CopyToolsSettingsChanged;
      // Calls the handler once directly so the caption matches the current settings before any
      // change event fires; the handler ignores its null arguments.
      this.this_CopyToolsSettingsChanged(null, null);
    }

    private void this_CopyToolsSettingsChanged(object sender, EventArgs e)
    {
      this.Text = this.Application.Settings.ExitIfApplicationWindowClosed ? Strings.CopyToolsExitCommand_Exit : Strings.CopyToolsExitCommand_CloseToSystemTray;
    }

    #endregion
  }
}
