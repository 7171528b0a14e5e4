/*
 * Prompts for one or more image files, starting in the last used image folder, and adds the chosen
 * files to the current project, remembering the folder of the first file for next time.
 */
using System.IO;
using Cyotek.ApplicationServices;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class AddImageFileCommand : CommandBase
  {
    public AddImageFileCommand() : base(Constants.IdCommandAddImageFile)
    {
      this.Text = Resources.AddImageFileCommand_Text;
      this.SmallImageName = Constants.ImageIdCommandAddImageFile;
      this.ToolTipText = Resources.AddImageFileCommand_ToolTip;
      this.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I;
    }

    #region Overrides

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      string[] fileNames;
      ISpriterApplication spriterApplication;

      spriterApplication = (ISpriterApplication)this.Application;

      fileNames = FileDialogHelpers.GetOpenFileNames(((SpriterAppSettings)spriterApplication.Settings).LastUsedImagePath, Resources.AddImageDialogTitle, FileFormat.GetOpenFilter<SpriteImageFormat>(), Resources.SpriterFilenameOpenFilter);

      // A cancelled dialog gives null or no names, and then neither the saved folder nor the
      // project changes; when several files are picked, only the first one's directory is stored.
      if (fileNames != null && fileNames.Length > 0)
      {
        ((SpriterAppSettings)spriterApplication.Settings).LastUsedImagePath = Path.GetDirectoryName(fileNames[0]);
        ProjectHelpers.AddImages(spriterApplication.Project, fileNames);
      }
    }

    #endregion
  }
}
