/*
 * Toggle command bound to the ShowStatusIndicatorsSetting boolean setting, captioned "Show Status
 * &Indicators", passing true to the base, with accelerator u and its own icon.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class ShowStatusIndicatorsToggleCommand : BooleanSettingsCommand
  {
    #region Constructors

    public ShowStatusIndicatorsToggleCommand(IApplication application)
  : base(application, "ShowStatusIndicatorsSetting", "Show Status &Indicators", true)
    {
      this.Accelerator = 'u';
      this.SmallImageName = "Icons/Commands/Application_View_StatusIcons16.png";
    }

    #endregion Constructors
  }
}
