/*
 * Opens an editor for the selected profiles, choosing by how many are selected. None does nothing,
 * one goes to the application's single-profile editor, and two or more share one
 * ProfileSettingsEditorDialog.
 */
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.CopyTools.Editors;
using Cyotek.CopyTools.Properties;

namespace Cyotek.CopyTools.Commands
{
  public class EditProfileCommand : CopyToolsProfileCommand
  {
    #region Constructors

    public EditProfileCommand()
      : base("Edit")
    {
      this.Text = Resources.EditProfileCommand_Text;
      this.ToolTipText = Resources.EditProfileCommand_ToolTipText;
      this.SmallImageName = Resources.EditProfileCommand_SmallImageName;
      this.ShortcutKeys = Keys.Alt | Keys.Back | Keys.MButton | Keys.LButton;
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The selection is copied into an array, so the count and the first element come from the
      // same snapshot.
      Profile[] profiles = this.Application.SelectedProfiles.ToArray();
      int count = profiles.Length;

      if (count != 0)
      {
        if (count == 1)
        {
          this.Application.EditProfile(profiles[0]);
        }
        else
        {
          // The using block disposes the dialog once Run returns.
          using (ProfileSettingsEditorDialog dialog = new ProfileSettingsEditorDialog(profiles))
          {
            dialog.Run();
          }
        }
      }
    }

    #endregion
  }
}
