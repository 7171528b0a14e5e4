/*
 * Toggle command bound to the ShowTransparencySetting boolean setting, captioned "Show
 * &Transparency", passing true to the base, with accelerator t and its own icon.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class ShowTransparencyToggleCommand : BooleanSettingsCommand
  {
    #region Constructors

    public ShowTransparencyToggleCommand(IApplication application)
  : base(application, "ShowTransparencySetting", "Show &Transparency", true)
    {
      this.Accelerator = 't';
      this.SmallImageName = "Icons/Commands/ShowTransparency16.png";
    }

    #endregion Constructors
  }
}
