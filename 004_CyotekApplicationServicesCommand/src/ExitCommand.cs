/*
 * Exit command bound to Alt+F4 with accelerator x. It flags the ServiceManager as exiting, then
 * closes the main form.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Commands
{
  [AutoLoad]
  [Localizable(true)]
  public sealed class ExitCommand : CommandBase
  {

    /// <summary>
    /// Initializes a new instance of the <see cref="ExitCommand"/> class.
    /// </summary>
    public ExitCommand()
      : base(Constants.CommandExit)
    {
      this.ShortcutKeys = Keys.F4 | Keys.Alt;
      this.Accelerator = 'x';
    }

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);
      // The flag is set before Close, so code run while the form closes already sees it.
      ServiceManager.Current.IsApplicationExiting = true;
      this.Application.MainForm.Close();
    }

  }
}
