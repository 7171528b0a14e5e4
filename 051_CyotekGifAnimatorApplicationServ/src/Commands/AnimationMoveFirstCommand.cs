/*
 * Player command for the First button; executing it asks the bound animation player to move to the
 * first frame.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class AnimationMoveFirstCommand : AnimationPlayerCommand
  {
    #region  Constructors

    public AnimationMoveFirstCommand(IApplication application)
      : base(application, AnimationPlayerButton.First)
    {
      this.SmallImageName = "Images/StepFirst.png";
    }

    #endregion
  }
}
