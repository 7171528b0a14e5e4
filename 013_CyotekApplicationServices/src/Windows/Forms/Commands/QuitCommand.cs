/*
 * Closes the application by calling its Quit method, after the base command's Execute runs; the
 * command is bound to Alt+F4.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class QuitCommand : Command
  {
    #region Constructors

    public QuitCommand(IApplication application)
      : base(application, "Quit")
    {
      this.Accelerator = 'x';
      this.ShortcutKeys = Keys.Alt | Keys.F4;
    }

    #endregion

    #region Overridden Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      // Whatever Quit does on shutdown happens here, after base.Execute has finished.
      this.Application.Quit();
    }

    #endregion
  }
}
