/*
 * Player command for the Last button; executing it asks the bound animation player to move to the
 * last frame.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class AnimationMoveLastCommand : AnimationPlayerCommand
  {
    #region  Constructors

    public AnimationMoveLastCommand(IApplication application)
      : base(application, AnimationPlayerButton.Last)
    {
      this.SmallImageName = "Images/StepLast.png";
    }

    #endregion
  }
}
