/*
 * Toggles forced manual scheduling on the selected profiles. The check mark shows only when every
 * selected profile is forced manual.
 */
using System.Linq;
using System.Windows.Forms;

namespace Cyotek.CopyTools.Commands
{
  public class ManualScheduleProfileCommand : CopyToolsProfileCommand
  {
    #region  Constructors

    public ManualScheduleProfileCommand()
      : base("copytools-manualschedule")
    {
      this.Text = Strings.ManualScheduleProfileCommand_Title;
      this.ToolTipText = Strings.ManualScheduleCommand_Tip;
    }

    #endregion

    #region  Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      foreach (Profile profile in this.Application.SelectedProfiles)
      {
        // The new value is the inverse of the check mark. A mixed selection shows as unchecked, so
        // every profile in it becomes manual. For example, of two profiles where one is manual,
        // both end up manual.
        profile.Schedule.ForceManual = !this.Selected;
      }

      this.OnStateChanged();
    }

    protected override void OnStateChanged()
    {
      // All() returns true for an empty sequence, so an empty selection shows as checked.
      this.Selected = this.Application.SelectedProfiles.All(p => p.Schedule.ForceManual);

      base.OnStateChanged();
    }

    #endregion
  }
}
