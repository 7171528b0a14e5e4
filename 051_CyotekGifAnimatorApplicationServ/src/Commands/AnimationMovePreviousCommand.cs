/*
 * Player command for the Previous button; executing it asks the bound animation player to step
 * back one frame.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class AnimationMovePreviousCommand : AnimationPlayerCommand
  {
    #region  Constructors

    public AnimationMovePreviousCommand(IApplication application)
      : base(application, AnimationPlayerButton.Previous)
    {
      this.SmallImageName = "Images/StepPrevious.png";
    }

    #endregion
  }
}
