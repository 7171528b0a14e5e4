/*
 * Runs the selected profiles and is bound to Shift+F5. The per-profile action and the enabled rule
 * are inherited unchanged from ExecuteProfileCommand.
 */
using System.Windows.Forms;
using Cyotek.CopyTools.Properties;

namespace Cyotek.CopyTools.Commands
{
  public class RunProfileCommand : ExecuteProfileCommand
  {
    #region Constructors

    public RunProfileCommand()
      : base("Run")
    {
      this.Text = Resources.RunProfileCommand_Text;
      this.ToolTipText = Resources.RunProfileCommand_ToolTipText;
      this.SmallImageName = Resources.RunProfileCommand_SmallImageName;
      this.ShortcutKeys = Keys.F5 | Keys.Shift;
    }

    #endregion

    #region Methods

    /// <summary>
    /// The selection is passed through ProfileExtensions.Sort before it is returned, so profiles
    /// come back in that sort's order rather than selection order.
    /// </summary>
    public override Profile[] GetProfiles() => ProfileExtensions.Sort(Application.SelectedProfiles);

    #endregion
  }
}
