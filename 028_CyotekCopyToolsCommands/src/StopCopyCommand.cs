/*
 * Hidden command bound to Ctrl+F6 that, after the base Execute step, calls Cancel on the
 * application's profile runner, unlike Alt+F6, which calls CancelAll. What Cancel stops is decided
 * by the runner.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Commands
{
  public class StopCopyCommand : CopyToolsCommand
  {
    #region Public Constructors

    public StopCopyCommand() : base(e.ay(38499))
    {
      this.Text = e.ay(38403);
      this.Visible = false;
      this.SmallImageName = e.ay(38422);
      this.ToolTipText = e.ay(38458);
      this.ShortcutKeys = Keys.F6 | Keys.Control;
    }

    #endregion Public Constructors

    #region Public Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);
      this.Application.ProfilerRunner.Cancel();
    }

    #endregion Public Methods
  }
}
