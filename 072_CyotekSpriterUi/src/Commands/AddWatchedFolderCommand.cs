/*
 * Adds a folder to the current project's watched folders. The user picks it in a folder dialog
 * when the command runs.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Spriter.ApplicationServices;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class AddWatchedFolderCommand : CommandBase
  {
    #region Constructors

    public AddWatchedFolderCommand()
      : base(q.ui(22704))
    {
      this.Text = q.ui(22681);
      this.SmallImageName = q.ui(22752);
      this.ToolTipText = q.ui(23522);
      this.ShortcutKeys = Keys.F | Keys.Control;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      string folderName;

      // The base step runs before the dialog opens.
      base.Execute(commandSource, arguments);

      folderName = Cyotek.Windows.Forms.FileDialogHelpers.GetFolderName();
      // A null or empty result, such as from a dismissed dialog, leaves the project's folders
      // unchanged.
      if (!string.IsNullOrEmpty(folderName))
        ((ISpriterApplication)this.Application).Project.Folders.Add(folderName);
    }

    #endregion Methods
  }
}
