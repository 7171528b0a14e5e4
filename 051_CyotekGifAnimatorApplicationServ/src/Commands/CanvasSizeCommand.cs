/*
 * Opens the canvas size dialog for the current animation and settings, and resizes the animation's
 * canvas to the chosen size and anchor only when the dialog's Run reports success.
 */
using Cyotek.ApplicationServices;
using Cyotek.GifAnimator.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class CanvasSizeCommand : AnimatorCommand
  {
    #region  Constructors

    public CanvasSizeCommand(IApplication application) : base(application, "Canvas &Size...")
    {
      this.Accelerator = 's';

      this.SmallImageName = "Images/CanvasSize16.png";
    }
    #endregion
    #region  Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      using(CanvasSizeDialog dialog = new CanvasSizeDialog(this.Animation, this.Settings))
      {
        // When Run returns false the animation is not touched.
        if (dialog.Run())
        {
          this.Animation.ResizeCanvas(dialog.Options.Size, dialog.Options.Anchor);
        }
      }
    }
    #endregion
  }
}
