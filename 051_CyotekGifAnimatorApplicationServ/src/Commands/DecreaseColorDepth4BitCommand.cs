/*
 * Exposes the 4-bit colour depth reduction effect through the shared image effect command base,
 * with Ctrl+Shift+2 as its shortcut.
 */
using Cyotek.ApplicationServices;
using Cyotek.Drawing.Imaging.Effects;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class DecreaseColorDepth4BitCommand : ImageEffectCommand
  {
    #region  Constructors

    public DecreaseColorDepth4BitCommand(IApplication application)
      : base(application, new DecreaseColorDepth4BitEffect())
    {
      this.Accelerator = '1';
      this.ShortcutKeys = Keys.Control | Keys.Shift | Keys.D2;
    }
    #endregion
  }
}
