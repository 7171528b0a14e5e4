/*
 * Resizes the selected frames of the current document. A resize dialog is shown with the
 * animation, an array copy of the selected frames and the settings. Only when the dialog confirms
 * is each selected frame's image resized and loaded back into that frame.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.Drawing;
using Cyotek.GifAnimator.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class ResizeFrameCommand : AnimatorFrameCommand
  {
    #region Constructors

    public ResizeFrameCommand(IApplication application)
  : base(application, "FrameResize")
    {
      this.Accelerator = 'r';
      this.SmallImageName = "Icons/Commands/ResizeFrame16.png";
    }

    #endregion Constructors

    public override void Execute(CommandSource source, params object[] arguments)
    {
      IAnimationDocument document;

      base.Execute(source, arguments);

      document = this.Document;

      using (ResizeFrameDialog dialog = new ResizeFrameDialog(this.Animation, document.SelectedFrames.ToArray(), this.Settings))
      {
        if (dialog.Run())
        {
          InterpolationMode mode;

          // The interpolation mode is read once and used for every frame, while the target size is
          // worked out again for each frame.
          mode = dialog.Options.GetInterpolationMode();

          foreach (IAnimationFrame frame in document.SelectedFrames)
          {
            using (Image image = frame.GetImage(AnimationFrameImageFlags.None))
            {
              Size size;

              // In percentage mode each frame's own size is scaled, so frames of different sizes
              // stay different; otherwise every frame gets the same fixed size.
              size = dialog.Options.SizeMode == SizeMode.Percentage
                       ? dialog.Options.GetPercentageSize(frame.Size)
                       : dialog.Options.Size;

              using (Image resizedImage = image.Resize(size, mode))
                frame.LoadImage(resizedImage);
            }
          }
        }
      }
    }
  }
}
