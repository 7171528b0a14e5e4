/*
 * Saves only the sprite sheet image to a file the user chooses, separately from the full export,
 * when the command runs or Ctrl+F5 is pressed. It then opens the saved file in Windows Explorer.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class ExportSpriteCommand : CommandBase
  {
    #region *Constructors*

    public ExportSpriteCommand()
      : base(Constants.CommandNames.ExportSprite)
    {
      this.Text = Resources.ExportSpriteCommand_Text;
      this.ToolTipText = Resources.ExportSpriteCommand_ToolTip;
      this.SmallImageName = Bitmaps.SaveImage;
      this.ShortcutKeys = Keys.Control | Keys.F5;
    }

    #endregion

    #region Instance methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      SpriterProject project;
      SpriterProjectBuilder builder;
      string fileName;
      
      base.Execute(commandSource, arguments);

      ISpriterApplication application = (ISpriterApplication)this.Application;
      project = application.Project;
      builder = application.ProjectBuilder;

      // The save dialog starts from the export options' image file name and offers filters built
      // from SpriteImageFormat. A null or empty result means no file was chosen, and nothing is
      // written.
      fileName = FileDialogHelpers.GetSaveFileName(project.ExportOptions.ImageFileName, Resources.ExportSpriteCommand_Title, FileFormat.GetSaveFilter<SpriteImageFormat>(), Resources.ExportSpriteCommand_DefaultExtension);

      if (!string.IsNullOrEmpty(fileName))
      {
        // The image format comes from the chosen file name, with Png as the default when the name
        // gives no recognised format.
        builder.ExportSpriteSheet(fileName, FileFormat.GetFormatFromFileName(fileName, SpriteImageFormat.Png), true);
        WindowsExplorer.OpenFileInExplorer(fileName);
      }
    }

    #endregion
  }
}
