/*
 * A command bound to Ctrl+N that asks the application to create a new profile. The command itself
 * holds no state.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.CopyTools.Properties;

namespace Cyotek.CopyTools.Commands
{
  public class NewProfileCommand : CopyToolsCommand
  {
    #region Constructors

    public NewProfileCommand()
      : base("NewProfile")
    {
      this.Text = Resources.NewProfileCommand_Text;
      this.ToolTipText = Resources.NewProfileCommand_ToolTipText;
      this.SmallImageName = Resources.NewProfileCommand_SmallImageName;
      this.ShortcutKeys = Keys.Control | Keys.N;
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      // The base Execute runs before the application creates the profile, the same order the other
      // commands here follow.
      base.Execute(commandSource, arguments);

      this.Application.CreateProfile();
    }

    #endregion
  }
}
