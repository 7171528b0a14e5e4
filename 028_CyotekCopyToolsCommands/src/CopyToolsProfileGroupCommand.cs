/*
 * Base for commands that need a selected profile group. It starts disabled and is enabled only
 * while the application reports a non-null selected group.
 */
using System;

namespace Cyotek.CopyTools.Commands
{
  public abstract class CopyToolsProfileGroupCommand : CopyToolsCommand
  {
    #region  Constructors

    protected CopyToolsProfileGroupCommand(string name)
      : base(name)
    {
      this.Enabled = false;
    }

    #endregion

    #region  Methods

    public override void Dispose()
    {
      this.Application.SelectedProfileGroupChanged -= this.this_SelectedProfileGroupChanged;

      base.Dispose();
    }

    public override void InitializationComplete()
    {
      base.InitializationComplete();

      // Nothing computes the state here, so the command stays disabled until the first
      // SelectedProfileGroupChanged event arrives.
      this.Application.SelectedProfileGroupChanged += this.this_SelectedProfileGroupChanged;
    }

    private void this_SelectedProfileGroupChanged(object sender, EventArgs e)
    {
      this.Enabled = this.Application.SelectedProfileGroup != null;
    }

    #endregion
  }
}
