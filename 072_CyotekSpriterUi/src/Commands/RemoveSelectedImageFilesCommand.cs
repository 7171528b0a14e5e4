/*
 * Removes the selected images from the current project, asking for confirmation only when the
 * command comes from the keyboard. The message names the file when exactly one image is selected
 * and uses a general text otherwise. The removal runs inside the project's update lock, with a
 * status message set before it starts and cleared after it ends.
 */
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class RemoveSelectedImageFilesCommand :CommandBase
  {
    #region *Constructors*

    public RemoveSelectedImageFilesCommand()
      : base(Constants.CommandNames.RemoveSelectedImageFiles)
    {
      this.Text = Resources.RemoveSelectedImageFilesCommand_Text;
      this.ToolTipText = Resources.RemoveSelectedImageFilesCommand_ToolTip;
      this.SmallImageName = Bitmaps.RemoveImage;
      this.ShortcutKeys = System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton | System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.Control;
    }

    #endregion

    #region Instance methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      ISpriterApplication application = (ISpriterApplication)this.Application;
      // The selection is copied to an array before the project is changed, so the removal works on
      // a fixed set of images.
      SpriteImage[] images            = application.SelectedImages.ToArray();
      string message;

      // Only a count of exactly one names the file, with the directory stripped: C:\art\icon.png
      // shows as icon.png. Zero or several selected images use the multiple-image text.
      if (images.Length == 1)
      {
        message = string.Format(Resources.RemoveSelectedImageFilesCommand_RemoveSingle, System.IO.Path.GetFileName(images[0].FileName));
      }
      else
      {
        message = Resources.RemoveSelectedImageFilesCommand_RemoveMultiple;
      }

      if (commandSource == CommandSource.Keyboard)
      {
        // if the command is triggered by a key, ask the user to confirm the
        // removal, as this just feels nice

        if (!MessageWindow.Confirm(string.Format(Resources.RemoveSelectedImageFilesCommand_KeyboardConfirmation, message), Resources.RemoveSelectedImageFilesCommand_KeyboardConfirmationTitle))
        {
          // Declining the confirmation returns before the status text or the project is touched.
          return;
        }
      }

      application.StatusText = Resources.RemoveSelectedImageFilesCommand_RemovingStatus;

      SpriterProject spriterProject = application.Project;

      // All images are removed in one call while updates are locked. The using block disposes the
      // lock even if RemoveRange throws.
      using (var o = spriterProject.LockUpdates())
      {
        spriterProject.Images.RemoveRange(images);
      }

      // This line is reached only on normal completion; if the removal throws, the removing status
      // text stays in place.
      application.StatusText = string.Empty;
    }

    #endregion
  }
}
