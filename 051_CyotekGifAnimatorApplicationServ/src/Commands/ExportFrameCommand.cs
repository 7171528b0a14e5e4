/*
 * Saves one frame's base image to a file the user picks. The frame is the first argument or the
 * selected frame, and it must be non-null and valid. The save dialog offers the ImageFileFormat
 * filters with PNG as the default extension.
 */
using Cyotek.Drawing.Imaging;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class ExportFrameCommand : AnimatorFrameCommand
  {
    #region Constructors

    public ExportFrameCommand(Cyotek.ApplicationServices.IApplication application)
      : base(application, "Export Image...")
    {
      this.Accelerator = 'e';
      this.SmallImageName = "Image-export-icon";
      this.ShortcutKeys = Keys.Control | Keys.Shift | Keys.S;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      Drawing.IAnimationFrame frame;

      base.Execute(commandSource, arguments);

      // Without arguments the selection is used; otherwise the first argument is cast to a frame.
      if (arguments.Length == 0)
      {
        frame = this.Document.SelectedFrame;
      }
      else
      {
        frame = (Drawing.IAnimationFrame)arguments[0];
      }

      if (frame == null)
      {
        Cyotek.Windows.Forms.MessageWindow.Show("Cannot save image because no frame is selected.", "Save Frame", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
      }
      else
      {
        // An invalid frame gets a warning and no file dialog, so GetImage is never called on it.
        if (!frame.IsValid())
        {
          Cyotek.Windows.Forms.MessageWindow.Show("Cannot save image because the frame does not contain a valid image.", "Save Frame", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }
        else
        {
          string fileName;

          fileName = Cyotek.Windows.Forms.FileDialogHelpers.GetSaveFileName("Save Frame", Cyotek.FileFormat.GetSaveFilter<ImageFileFormat>(), Cyotek.FileFormat.GetExtension<ImageFileFormat>(ImageFileFormat.Png));

          // An empty file name means the dialog was cancelled, so nothing is written.
          if (!string.IsNullOrEmpty(fileName))
          {
            try
            {
              // The Base image type is requested, and the bitmap is disposed as soon as
              // ImageFile.Save returns.
              using (System.Drawing.Bitmap image = frame.GetImage(Drawing.AnimationFrameImageType.Base))
              {
                ImageFile.Save(image, fileName);
              }
            }
            catch (System.Exception ex)
            {
              // Any failure from GetImage or Save is passed to ExceptionManager as a user error
              // rather than thrown out of Execute.
              Cyotek.ExceptionHandler.ExceptionManager.ProcessUserException(ex, "Save Frame", "Unable to save the animation frame to the file '{0}'.");
            }
          }
        }
      }
    }

    #endregion Methods
  }
}
