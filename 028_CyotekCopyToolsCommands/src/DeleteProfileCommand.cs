/*
 * Deletes the selected profiles once the user answers Yes to a confirmation prompt. Each profile
 * is checked on its own. Those flagged by Profile.UnsafeStatus are kept and raise a warning, and
 * the rest are removed from the application's profile set.
 */
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.Properties;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Commands
{
  public class DeleteProfileCommand : CopyToolsProfileCommand
  {
    #region Constructors

    public DeleteProfileCommand()
      : base("Delete")
    {
      this.Text = Resources.DeleteProfileCommand_Text;
      this.ToolTipText = Resources.DeleteProfileCommand_ToolTipText;
      this.SmallImageName = Resources.DeleteProfileCommand_SmallImageName;
      this.ShortcutKeys = Keys.Control | Keys.Space | Keys.Back | Keys.MButton | Keys.RButton;
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      if (MessageWindow.Show(Resources.DeleteProfileCommand_Message, this.Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
      {
        // The selection is copied to a list first, so the loop walks a fixed snapshot while
        // profiles are removed from the set.
        foreach (Profile profile in this.Application.SelectedProfiles.ToList())
        {
          if (Profile.UnsafeStatus(profile.Status))
          {
            // One warning is shown per flagged profile, so three flagged profiles give three
            // messages.
            MessageWindow.Show(Resources.DeleteProfileCommand_RunningMessage, Resources.DeleteProfileCommand_RunningMessageTitle, this.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          }
          else
          {
            this.Application.ProfileSet.Profiles.Remove(profile);
          }
        }
      }
    }

    #endregion
  }
}
