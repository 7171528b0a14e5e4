/*
 * Toggles the profile runner's Enabled flag, bound to Ctrl+S, and mirrors the new state in the
 * command's Selected flag.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Commands
{
  public class SuspendToggleCommand : CopyToolsCommand
  {
    #region Public Constructors

    public SuspendToggleCommand() : base(e.ay(38613))
    {
      this.Text = e.ay(38646);
      this.ToolTipText = e.ay(38543);
      this.ShortcutKeys = Keys.S | Keys.Control;
    }

    #endregion Public Constructors

    #region Public Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      this.Application.ProfilerRunner.Enabled = !this.Application.ProfilerRunner.Enabled;
      // Selected is read after the flip and inverted, so a suspended runner shows the command as
      // selected; for example, Enabled true becomes false and Selected becomes true.
      this.Selected = !this.Application.ProfilerRunner.Enabled;
    }

    #endregion Public Methods
  }
}
