/*
 * Base for commands that show user interface. Running any of them first restores the main window
 * if it has been minimized to the tray, and only then does the subclass carry on with its own
 * work.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Commands
{
  [AutoLoad]
  public abstract class CopyToolsGuiCommand : CopyToolsCommand
  {
    #region  Constructors

    protected CopyToolsGuiCommand(string name)
      : base(name)
    {
    }

    #endregion

    #region  Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      BaseApplicationForm form;

      // The cast assumes the main form derives from BaseApplicationForm.
      form = (BaseApplicationForm)this.Application.MainForm;

      if (form.IsMinimizedToTray)
      {
        form.RestoreFromTray();
      }
    }

    #endregion
  }
}
