/*
 * Toggle command bound to the ScaleThumbnailsSetting boolean setting, captioned "Scale Frames
 * &Sizes", passing true to the base, with accelerator c and its own icon.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class ScaleThumbnailsToggleCommand : BooleanSettingsCommand
  {
    #region Constructors

    public ScaleThumbnailsToggleCommand(IApplication application)
  : base(application, "ScaleThumbnailsSetting", "Scale Frames &Sizes", true)
    {
      this.Accelerator = 'c';
      this.SmallImageName = "Icons/Commands/ScaleThumbnails16.png";
    }

    #endregion Constructors
  }
}
