/*
 * Base for commands that act on the selected profiles. It starts disabled. After initialization it
 * recomputes its enabled state whenever the profile group, the profile selection or the busy flag
 * changes. Subclasses override GetEnabledState to change the rule and OnStateChanged to refresh
 * extra state such as a check mark.
 */
using System;
using System.Linq;

namespace Cyotek.CopyTools.Commands
{
  public abstract class CopyToolsProfileCommand : CopyToolsCommand
  {
    #region  Constructors

    protected CopyToolsProfileCommand(string name)
      : base(name)
    {
      Enabled = false;
    }

    #endregion

    #region  Methods

    public override void Dispose()
    {
      // One handler serves all three events, so these removals must stay matched with the
      // subscriptions in InitializationComplete.
      this.Application.SelectedProfileGroupChanged -= this.this_SelectedProfileGroupChanged;
      this.Application.SelectedProfilesChanged -= this.this_SelectedProfileGroupChanged;
      this.Application.IsBusyChanged -= this.this_SelectedProfileGroupChanged;

      base.Dispose();
    }

    public override void InitializationComplete()
    {
      base.InitializationComplete();

      this.Application.SelectedProfileGroupChanged += this.this_SelectedProfileGroupChanged;
      this.Application.SelectedProfilesChanged += this.this_SelectedProfileGroupChanged;
      this.Application.IsBusyChanged += this.this_SelectedProfileGroupChanged;
      this.Enabled = this.GetEnabledState();
    }

    protected virtual bool GetEnabledState()
    {
      // Default rule: enabled when at least one profile is selected, so an empty selection
      // disables the command.
      return this.Application.SelectedProfiles.Any();
    }

    protected virtual void OnStateChanged()
    {
    }

    private void this_SelectedProfileGroupChanged(object sender, EventArgs e)
    {
      this.Enabled = this.GetEnabledState();
      this.OnStateChanged();
    }

    #endregion
  }
}
