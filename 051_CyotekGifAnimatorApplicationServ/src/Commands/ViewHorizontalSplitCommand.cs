/*
 * Toggle command bound to the ShowHorizontalSplit boolean setting, captioned "Side by Side",
 * passing true to the base, with accelerator z, and marked with AutoRegister.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  [AutoRegister]
  public class ViewHorizontalSplitCommand : BooleanSettingsCommand
  {
    #region Constructors

    public ViewHorizontalSplitCommand(IApplication application)
  : base(application, "ShowHorizontalSplit", "Side by Side", true)
    {
      this.Accelerator = 'z';
      this.SmallImageName = "Icons/Commands/SplitHorizontal16.png";
    }

    #endregion Constructors
  }
}
