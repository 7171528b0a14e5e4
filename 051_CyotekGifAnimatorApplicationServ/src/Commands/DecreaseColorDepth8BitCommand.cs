/*
 * Exposes the 8-bit colour depth reduction effect through the shared image effect command base,
 * with Ctrl+Shift+3 as its shortcut.
 */
using Cyotek.ApplicationServices;
using Cyotek.Drawing.Imaging.Effects;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class DecreaseColorDepth8BitCommand : ImageEffectCommand
  {
    #region  Constructors

    public DecreaseColorDepth8BitCommand(IApplication application)
      : base(application, new DecreaseColorDepth8BitEffect())
    {
      this.Accelerator = '5';
      this.ShortcutKeys = Keys.Control | Keys.Shift | Keys.D3;
    }
    #endregion
  }
}
