/*
 * Provides a command that opens the sprite sheet dialog for the current animation, or only shows a
 * message when the animation has no frames.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;
using Cyotek.GifAnimator.ApplicationServices.Commands;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.Extensions.SpriteSheet
{
  public sealed class CreateSpriteSheetCommand : AnimatorCommand
  {
    #region Constructors

    public CreateSpriteSheetCommand(Cyotek.ApplicationServices.IApplication application)
      : base(application, "Create sprite sheet...")
    {
      this.Accelerator = 's';
      this.SmallImageName = "Sprite";
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      IAnimation animation;

      base.Execute(source, arguments);

      animation = this.Animation;

      // With zero frames, only the message is shown and the dialog is never created.
      if (animation.Frames.Count == 0)
      {
        MessageWindow.Show("There must be at least one frame in the animation to create a spritesheet.", MessageBoxIcon.Asterisk);
      }
      else
      {
        // The using block disposes the dialog as soon as Run returns.
        using (SpriteSheetDialog dialog = new SpriteSheetDialog(animation, this.Settings))
        {
          dialog.Run();
        }
      }
    } 

    #endregion
  }
}
