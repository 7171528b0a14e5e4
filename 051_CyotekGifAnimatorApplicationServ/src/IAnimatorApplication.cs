using System;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging.Effects;

namespace Cyotek.GifAnimator.ApplicationServices
{
  /// <summary>
  /// The GifAnimator application as its commands, windows and extensions see it: effects and the
  /// outside editing of frames and palettes.
  /// </summary>
  public interface IAnimatorApplication : IApplication
  {
    #region Events

    event EventHandler LastEffectChanged;

    #endregion

    #region Properties

    ImageEffectsManager ImageEffectsManager { get; }

    Effect LastEffect { get; set; }

    EffectConfigToken LastEffectConfiguration { get; set; }

    #endregion

    #region Methods

    void ApplyEffect(Effect effect, IAnimationFrame[] frames);

    void ApplyEffect(Effect effect, EffectConfigToken token, IAnimationFrame[] frames);

    void EditFrame(IAnimationFrame frame);

    void EditFramePalette(IAnimationFrame frame);

    void EditGlobalPalette(IAnimation animation);

    #endregion
  }
}
