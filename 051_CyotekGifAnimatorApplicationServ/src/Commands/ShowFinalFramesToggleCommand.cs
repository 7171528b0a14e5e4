/*
 * Toggle command bound to the ShowFinalFramesSetting boolean setting, captioned "Show &Final
 * Frames", passing false to the base, with accelerator p and its own icon.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class ShowFinalFramesToggleCommand : BooleanSettingsCommand
  {
    #region Constructors

    public ShowFinalFramesToggleCommand(IApplication application)
  : base(application, "ShowFinalFramesSetting", "Show &Final Frames", false)
    {
      this.Accelerator = 'p';
      this.SmallImageName = "Icons/Commands/Application_View_FinalFrames16.png";
    }

    #endregion Constructors
  }
}
