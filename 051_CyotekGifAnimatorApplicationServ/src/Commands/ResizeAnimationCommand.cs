/*
 * Shows a resize dialog for the current animation. If the user confirms, the animation is resized
 * to the chosen size using the interpolation mode selected in the dialog.
 */
using Cyotek.ApplicationServices;
using Cyotek.Drawing;
using Cyotek.GifAnimator.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class ResizeAnimationCommand : AnimatorFrameCommand
  {
    #region Constructors

    public ResizeAnimationCommand(IApplication application)
      : base(application, "AnimationResizeCommand")
    {
      this.Accelerator = 'r';
      this.ShortcutKeys = Keys.Control | Keys.R;
      this.SmallImageName = "resource://resize.png";
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      using (ResizeAnimationDialog dlg = new ResizeAnimationDialog(this.Animation, this.Settings))
      {

        // A false result from Run leaves the animation unchanged. Options are read before the
        // using block disposes the dialog.
        if (dlg.Run())
        {
          this.Animation.Resize(dlg.Options.Size, dlg.Options.GetInterpolationMode());
        }
      }
    }

    #endregion
  }
}
