/*
 * Clears the completed-with-errors flag on the selected profiles and is enabled only while at
 * least one of them has that flag set.
 */
using System.Linq;
using System.Windows.Forms;

namespace Cyotek.CopyTools.Commands
{
  public class ResetStatusProfileCommand : CopyToolsProfileCommand
  {
    #region  Constructors

    public ResetStatusProfileCommand()
      : base("copytools-resetstatus")
    {
      this.Text = Strings.ResetStatusProfileCommand_Title;
      this.ToolTipText = Strings.ResetStatusCommand_Tip;
    }

    #endregion

    #region  Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      foreach (Profile profile in this.Application.SelectedProfiles)
      {
        // Every selected profile is set, including those that are already clear.
        profile.CompletedWithErrors = false;
      }
    }

    protected override bool GetEnabledState()
    {
      // Replaces the base rule, so a selection with no errored profile, or no selection at all,
      // disables the command.
      return this.Application.SelectedProfiles.Any(p => p.CompletedWithErrors);
    }

    #endregion
  }
}
