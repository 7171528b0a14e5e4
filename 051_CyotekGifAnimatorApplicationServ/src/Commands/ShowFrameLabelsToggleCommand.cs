/*
 * Toggle command bound to the ShowFrameLabelsSetting boolean setting, captioned "Show Frame
 * &Labels", passing true to the base, with accelerator l and its own icon.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class ShowFrameLabelsToggleCommand : BooleanSettingsCommand
  {
    #region Constructors

    public ShowFrameLabelsToggleCommand(IApplication application)
  : base(application, "ShowFrameLabelsSetting", "Show Frame &Labels", true)
    {
      this.Accelerator = 'l';
      this.SmallImageName = "Icons/Commands/Application_View_FrameLabels16.png";
    }

    #endregion Constructors
  }
}
