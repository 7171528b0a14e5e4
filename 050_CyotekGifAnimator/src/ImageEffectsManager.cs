/*
 * Manages Effect plugins through the shared PluginManager base, set up to discover them in
 * directory mode.
 */
using System.IO;
using Cyotek.Drawing.Imaging.Effects;

namespace Cyotek.GifAnimator
{
  public class ImageEffectsManager : PluginManager<Effect>
  {
    #region Constructors

    public ImageEffectsManager()
      : base(PluginDiscoveryMode.Directory)
    {
    }

    #endregion Constructors
  }
}
