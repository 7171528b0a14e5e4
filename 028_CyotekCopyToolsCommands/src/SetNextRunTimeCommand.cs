/*
 * Asks the user for a date and sets it as the next run time of every selected profile.
 */
using System;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms.Editors;

namespace Cyotek.CopyTools.Commands
{
  public class SetNextRunTimeCommand : CopyToolsProfileCommand
  {
    public SetNextRunTimeCommand()
      : base("copytools-nextrun")
    {
      this.Text = Strings.SetNextRunTimeCommand_Title;
    }

    #region  Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      DateTime? date = ChooseDateDialog.ChooseDate("When do you wish to schedule this entry?", true);

      // If no date is chosen, no profile changes; otherwise each selected profile gets the same
      // date.
      if (date.HasValue)
      {
        foreach (Profile profile in this.Application.SelectedProfiles)
        {
          profile.NextRun = date;
        }
      }
    }

    #endregion
  }
}
