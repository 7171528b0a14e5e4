/*
 * Lets the user pick an image file and imports it into the currently selected frame using the
 * command's settings. Invalid files, load failures and import failures are caught, stored per file
 * name and shown in an errors dialog, so they do not escape Execute. Cancelling the file dialog
 * leaves the animation untouched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Cyotek.ApplicationServices;
using Cyotek.Drawing.Imaging;
using Cyotek.GifAnimator.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class ReplaceFrameCommand : AnimatorFrameCommand
  {
    #region Constructors

    public ReplaceFrameCommand(IApplication application)
      : base(application, "ReplaceFrameCommand")
    {
      this.Accelerator = 'r';
      this.SmallImageName = "resource://photo.png";
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      string fileName;

      base.Execute(commandSource, arguments);

      // The open filter lists the supported image formats, with the GIF extension as the default.
      fileName = FileDialogHelpers.GetOpenFileName("Import frame", FileFormat.GetOpenFilter<ImageFileFormat>(), FileFormat.GetExtension(ImageFileFormat.Gif));

      if (!string.IsNullOrEmpty(fileName))
      {
        IDictionary<string, Exception> errors;

        errors = new Dictionary<string, Exception>();

        try
        {
          Bitmap image;

          if (!ImageFile.IsValidImage(fileName))
          {
            // Throwing here routes an invalid file through the same error dialog as load or import
            // failures.
            throw new InvalidOperationException("Image is not valid");
          }

          image = ImageFile.Load(fileName);

          try
          {
            AnimationUtilities.ImportImage(this.Animation, this.Document.SelectedFrame, image, this.Settings);
          }
          finally
          {
            // The loaded bitmap is released whether the import succeeds or fails; the
            // null-conditional call skips disposal when no image was produced.
            image?.Dispose();
          }
        }
        catch (Exception ex)
        {
          errors.Add(fileName, ex);
        }

        // Only one file can be picked, so at most one entry can exist when the dialog is shown.
        if (errors.Count > 0)
        {
          using (OpenErrorsDialog dlg = new OpenErrorsDialog(errors, false))
          {
            dlg.Run();
          }
        }
      }
    }

    #endregion
  }
}
