/*
 * Exposes the X-bit colour depth reduction effect through the shared image effect command base,
 * with Ctrl+Shift+4 as its shortcut.
 */
using Cyotek.ApplicationServices;
using Cyotek.Drawing.Imaging.Effects;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class DecreaseColorDepthXBitCommand : ImageEffectCommand
  {
    #region  Constructors

    public DecreaseColorDepthXBitCommand(IApplication application)
      : base(application, new DecreaseColorDepthXBitEffect())
    {
      this.Accelerator = 'x';
      this.ShortcutKeys = Keys.Control | Keys.Shift | Keys.D4;
    }

    #endregion
  }
}
