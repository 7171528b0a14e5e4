/*
 * Offers a drop-down list of every profile, grouped by category, and queues the chosen profile for
 * a manual run. The list is rebuilt whenever the profile set changes. The command is enabled only
 * while the profile runner is off and the list has entries. Events are hooked and the first build
 * happens only when the application does not start in command mode.
 */
using System;
using System.Linq;
using System.Media;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.CopyTools.Editors;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Commands
{
  [AutoLoad]
  public class RunManualProfileCommand : ListCommandBase
  {
    #region  Constructors

    public RunManualProfileCommand()
      : base("copytools-run-manual")
    {
      this.Text = Strings.RunSelectedProfilesCommand_Title;
      this.SmallImageName = "copytools-manualrun";
    }

    #endregion

    #region  Properties

    public new ICopyToolsApplication Application => (ICopyToolsApplication)base.Application;

    #endregion

    #region  Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // Exactly one argument is expected: the picked drop-down item. Any other count just plays
      // the asterisk sound.
      if (arguments.Length == 1)
      {
        CommandDropDownItem option;
        Profile profile;

        option = (CommandDropDownItem)arguments[0];
        // The item's Tag holds the profile's Guid, set from profile.Id when the list was built,
        // and this looks the profile up by it.
        profile = this.Application.ProfileSet.Profiles[(Guid)option.Tag];

        this.Application.ProfilerRunner.Enqueue(profile, QueueReason.ManualScheduling);
      }
      else
      {
        SystemSounds.Asterisk.Play();
      }
    }

    protected override void OnInitialize(StartupMode initializationMode)
    {
      base.OnInitialize(initializationMode);

      // Bitwise test for the Command flag; in command mode no events are hooked and the list stays
      // empty.
      if ((initializationMode & StartupMode.Command) != StartupMode.Command)
      {
        this.Application.ProfilerRunner.EnabledChanged += this.this_ProfileRunnerEnabledChanged;
        this.Application.ProfileSet.Changed += this.this_ProfileSetChanged;
        this.UpdateCommandList();
      }
    }

    private void RefreshExport(ProfileGroup group)
    {
      bool firstGroup;

      // A separator is drawn only when earlier items exist. With an empty list, the uncategorized
      // block gets no separator, and the first item of each later group gets one. A group with no
      // profiles adds nothing.
      firstGroup = this.Items.Count != 0;

      // A null group selects profiles that have no category; otherwise profiles are matched on
      // category Id. Either way they are sorted by name.
      foreach (Profile profile in this.Application.ProfileSet.Profiles.Where(p => group == null ? p.Category == null : p.Category != null && p.Category.Id == group.Id).OrderBy(p => p.Name))
      {
        this.Items.Add(new CommandDropDownItem
                       {
                         Text = profile.Name,
                         Tag = profile.Id,
                         Image = profile.GetSmallImage(),
                         BeginGroup = firstGroup
                       });

        firstGroup = false;
      }
    }

    private void this_ProfileRunnerEnabledChanged(object sender, EventArgs e)
    {
      this.UpdateEnabledState();
    }

    private void this_ProfileSetChanged(object sender, EventArgs e)
    {
      this.UpdateCommandList();
    }

    private void UpdateCommandList()
    {
      // The clear and all the re-adds happen inside the update lock from LockUpdates, which is
      // released when the using block ends.
      using (IDeferredObservable observable = this.Items.LockUpdates())
      {
        this.Items.Clear();

        // add profiles which belong to no category first
        this.RefreshExport(null);

        foreach (ProfileGroup group in this.Application.ProfileSet.Groups.OrderBy(g => g.Name))
        {
          this.RefreshExport(group);
        }
      }

      // This runs after the rebuild because the enabled rule depends on the item count.
      this.UpdateEnabledState();
    }

    private void UpdateEnabledState()
    {
      // For example, if the runner is enabled or there are no profiles, the command is disabled.
      this.Enabled = !this.Application.ProfilerRunner.Enabled && this.Items.Count > 0;
    }

    #endregion
  }
}
