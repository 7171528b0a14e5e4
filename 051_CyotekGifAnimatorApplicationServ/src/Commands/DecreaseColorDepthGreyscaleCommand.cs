/*
 * Exposes the grayscale colour depth effect through the shared image effect command base, with
 * accelerator 'g' and no shortcut keys.
 */
using Cyotek.ApplicationServices;
using Cyotek.Drawing.Imaging.Effects;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class DecreaseColorDepthGreyscaleCommand : ImageEffectCommand
  {
    #region  Constructors

    public DecreaseColorDepthGreyscaleCommand(IApplication application)
      : base(application, new DecreaseColorDepthGrayscaleEffect())
    {
      this.Accelerator = 'g';
    }
    #endregion
  }
}
