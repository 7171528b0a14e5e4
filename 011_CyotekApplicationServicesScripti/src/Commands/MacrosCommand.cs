using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Scripting.Commands
{
  /// <summary>
  /// Provides a command that can create a dialog to handle macro commands.
  /// </summary>
  [Localizable(true)]
  public class MacrosCommand : CommandBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MacrosCommand"/> class.
    /// </summary>
    public MacrosCommand()
      : base("&Macros")
    {
      this.Accelerator = 'm';
      // Alt+F8 opens the macro list; keep this distinct from the editor's Alt+F11.
      this.ShortcutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F8;
      this.SmallImageName = "MacrosSmall";
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Executes and displays the macros dialog.
    /// </summary>
    /// <param name="source">The source of the command.</param>
    /// <param name="arguments">Arguments required for the command.</param>
    public override void Execute(CommandSource source, params object[] arguments)
    {
      // The base call runs before the dialog opens, and the dialog blocks until it is closed.
      base.Execute(source, arguments);

      // The collection is reloaded from the macro path each time, so macros saved elsewhere since
      // the last run appear.
      using (MacrosDialog dialog = new MacrosDialog(new MacroCollection(ScriptingEnvironment.MacroPath)))
      {
        dialog.ShowDialog();
      }
    }

    #endregion Methods
  }
}
