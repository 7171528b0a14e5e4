/*
 * Lets the user pick a folder, then adds it to the current project's images and stores it as the
 * last used image path in the application settings. If the dialog returns nothing, the settings
 * and the project are left unchanged.
 */
using Cyotek.ApplicationServices;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class AddImageFolderCommand : CommandBase
  {
    #region *Constructors*

    public AddImageFolderCommand()
      : base(Constants.CommandNames.AddImageFolder)
    {
      this.Text = Resources.AddImageFolderCommand_Text;
      this.ToolTipText = Resources.AddImageCommand_ToolTip;
      this.SmallImageName = Bitmaps.AddImage;
    }

    #endregion

    #region Instance methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      string fileName;

      base.Execute(commandSource, arguments);
      
      fileName = FileDialogHelpers.GetFolderName();

      if (!string.IsNullOrEmpty(fileName))
      {
        ISpriterApplication application;

        // These casts assume the host application implements ISpriterApplication and that its
        // settings object is SpriterAppSettings; any other type throws InvalidCastException.
        application                                                  = (ISpriterApplication)this.Application;
        ((SpriterAppSettings)application.Settings).LastUsedImagePath = fileName;

        // The folder is passed to AddImages as a one-element array.
        ProjectHelpers.AddImages(application.Project, new[] { fileName });
      }
    }

    #endregion
  }
}
