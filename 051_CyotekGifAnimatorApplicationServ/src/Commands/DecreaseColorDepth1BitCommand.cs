/*
 * Exposes the 1-bit colour depth reduction effect through the shared image effect command base,
 * with Ctrl+Shift+1 as its shortcut.
 */
using Cyotek.ApplicationServices;
using Cyotek.Drawing.Imaging.Effects;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class DecreaseColorDepth1BitCommand : ImageEffectCommand
  {
    #region  Constructors

    public DecreaseColorDepth1BitCommand(IApplication application)
      : base(application, new DecreaseColorDepth1BitEffect())
    {
      this.Accelerator = '2';
      this.ShortcutKeys = Keys.Control | Keys.Shift | Keys.D1;
    }
    #endregion
  }
}
