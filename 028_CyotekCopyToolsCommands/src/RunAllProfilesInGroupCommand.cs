/*
 * Runs every profile in the selected group through the ExecuteProfileCommand sequence. The command
 * is bound to F5 and is enabled only while the profile runner is enabled.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Cyotek.CopyTools.ApplicationServices;

namespace Cyotek.CopyTools.Commands
{
  public class RunAllProfilesInGroupCommand : ExecuteProfileCommand
  {
    #region Public Constructors

    public RunAllProfilesInGroupCommand() : base(e.ay(36915))
    {
      this.Text = e.ay(37090);
      this.ToolTipText = e.ay(37001);
      this.ShortcutKeys = Keys.F5;
    }

    #endregion Public Constructors

    #region Protected Methods

    public override Profile[] GetProfiles()
    {
      IList<Profile> profiles;
      ProfileGroup group = this.Application.SelectedProfileGroup;

      profiles = new List<Profile>();

      foreach (Profile profile in this.Application.ProfileSet)
      {
        // With no group selected every profile in the set matches, so F5 then runs them all.
        if (group == null || profile.Category == group)
        {
          profiles.Add(profile);
        }
      }

      // Matches go through ProfileExtensions.Sort before being returned, so the queueing order
      // follows that sort.
      return ProfileExtensions.Sort(profiles);
    }

    protected override bool GetEnabledState()
    {
      return this.Application.ProfilerRunner.Enabled;
    }

    #endregion Protected Methods
  }
}
