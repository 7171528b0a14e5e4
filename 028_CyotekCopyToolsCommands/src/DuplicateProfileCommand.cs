/*
 * Duplicates a profile. It is bound to Ctrl+D, and its base class enables it only while profiles
 * are selected.
 */
using System.Linq;
using System.Windows.Forms;

namespace Cyotek.CopyTools.Commands
{
  public class DuplicateProfileCommand : CopyToolsProfileCommand
  {
    #region  Constructors

    public DuplicateProfileCommand()
      : base("copytools-duplicate")
    {
      this.Text = Strings.DuplicateProfileCommand_Title;
      this.SmallImageName = "copytools-duplicate";
      this.ShortcutKeys = Keys.Control | Keys.D;
      this.ToolTipText = Strings.DuplicateProfileCommand_Tip;
    }

    #endregion

    #region  Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      Profile profile;

      // Only the first selected profile is copied, even when several are selected; First() throws
      // if the selection is empty.
      profile = this.Application.SelectedProfiles.First();

      this.Application.DuplicateProfile(profile);
    }

    #endregion
  }
}
