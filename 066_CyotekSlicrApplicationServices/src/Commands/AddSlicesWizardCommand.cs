#region Using Directives

using System.Windows.Forms;
using Cyotek.ApplicationServices;

#endregion

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  /// <summary>
  /// Provides a command for launching the 'Add Slices' wizard
  /// </summary>
  public class AddSlicesWizardCommand : SlicrCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AddSlicesWizardCommand"/> class.
    /// </summary>
    public AddSlicesWizardCommand()
      : base("addslices")
    {
      // Ctrl+A is taken by this command, so it is not available as select-all where this command
      // is active.
      this.Text = "&Add Slices...";
      this.SmallImageName = "slicr-add.png";
      this.ShortcutKeys = Keys.Control | Keys.A;
    }

    #endregion

    #region Overridden members

    /// <summary>
    /// Called when the command has been executed
    /// </summary>
    /// <param name="commandSource">The source that caused the command to be executed</param>
    /// <param name="arguments">An optional array of arguments specific to the command.</param>
    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The wizard is modal and owned by the main form; it is disposed as soon as it closes.
      using (AddSlicesWizard wizard = new AddSlicesWizard())
      {
        wizard.ShowDialog(this.Application.MainForm);
      }
    }

    #endregion
  }
}
