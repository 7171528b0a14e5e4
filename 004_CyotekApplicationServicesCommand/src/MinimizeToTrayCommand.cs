using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Commands
{
  /// <summary>
  /// Represents a command which minimizes the MainForm to the system tray.
  /// </summary>
  [AutoLoad]
  public sealed class MinimizeToTrayCommand : CommandBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MinimizeToTrayCommand"/> class.
    /// </summary>
    public MinimizeToTrayCommand()
      : base("Mi&nimize to Tray")
    {
      // Alt+F4 is taken over here, so that shortcut hides the main form rather than closing it.
      this.Accelerator = 'c';
      this.ShortcutKeys = Keys.Alt | Keys.F4;
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Executes the specified command.
    /// </summary>
    /// <param name="commandSource">Specifies the source that is executing the command.</param>
    /// <param name="arguments">Commands parameters</param>
    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // Only hides the main form; the application is not closed and the form can be shown again.
      base.Application.MainForm.Hide();
    }

    #endregion
  }
}
