/*
 * Hidden command bound to Alt+F6 that, after the base Execute step, calls CancelAll on the
 * application's profile runner. It differs from the Ctrl+F6 stop command in the runner method it
 * calls, its shortcut, its name and its text.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Commands
{
  public class StopAllCopiesCommand : CopyToolsCommand
  {
    #region Public Constructors

    public StopAllCopiesCommand() : base(e.ay(38447))
    {
      this.Text = e.ay(38448);
      this.ShortcutKeys = Keys.F6 | Keys.Alt;
      this.Visible = false;
      this.SmallImageName = e.ay(38593);
      this.ToolTipText = e.ay(38630);
    }

    #endregion Public Constructors

    #region Public Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);
      this.Application.ProfilerRunner.CancelAll();
    }

    #endregion Public Methods
  }
}
