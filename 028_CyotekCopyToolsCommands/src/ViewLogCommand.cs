/*
 * A command bound to Ctrl+L that shows the log by handing off to the application's ViewLog method
 * after the base Execute has run.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.Editors;
using Cyotek.CopyTools.Properties;

namespace Cyotek.CopyTools.Commands
{
  public class ViewLogCommand : CopyToolsCommand
  {
    #region Constructors

    public ViewLogCommand()
      : base("ViewLog")
    {
      this.Text = Resources.ViewLogCommand_Text;
      this.ToolTipText = Resources.ViewLogCommand_ToolTipText;
      this.SmallImageName = Resources.ViewLogCommand_SmallImageName;
      this.ShortcutKeys = Keys.Control | Keys.L;
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The command keeps no state of its own, and showing the log is left entirely to the
      // application.
      this.Application.ViewLog();
    }

    #endregion
  }
}
