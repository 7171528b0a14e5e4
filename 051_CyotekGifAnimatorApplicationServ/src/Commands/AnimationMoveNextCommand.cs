/*
 * Player command for the Next button; executing it asks the bound animation player to step to the
 * next frame.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class AnimationMoveNextCommand : AnimationPlayerCommand
  {
    #region  Constructors

    public AnimationMoveNextCommand(IApplication application)
      : base(application, AnimationPlayerButton.Next)
    {
      this.SmallImageName = "Images/StepNext.png";
    }

    #endregion
  }
}
