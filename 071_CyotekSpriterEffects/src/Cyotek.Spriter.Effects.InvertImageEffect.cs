using System.Drawing;
using Cyotek.Drawing;

namespace Cyotek.Spriter.Effects
{
  /// <summary>
  /// Defines an effect that can be applied to a <see cref="SpriteImage"/>.
  /// </summary>
  public sealed class InvertImageEffect : EffectBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="InvertImageEffect" /> class.
    /// </summary>
    public InvertImageEffect()
    {
      this.SmallNameName = $"{nameof(Cyotek.Spriter)}.{nameof(Cyotek.Spriter.Effects)}.Resources.Invert.png";
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the kind of effect defined. Used for logical grouping.
    /// </summary>
    /// <value>The type of the effect.</value>
    public override EffectType EffectType => EffectType.Other;

    /// <summary>
    /// Gets the name of the effect. Used for display within menus.
    /// </summary>
    /// <value>The name.</value>
    public override string Name => "Invert";

    #endregion

    #region Public Methods

    /// <summary>
    /// Processes the image.
    /// </summary>
    /// <param name="image">The image to process.</param>
    public override Image ProcessImage(SpriteImage image, object settings)
    {
      // No SettingsType is overridden, so the base returns null and the settings argument is
      // ignored.
      using (Image bitmap = image.GetOriginalImage())
      {
        // The source image is disposed on leaving the block. Only the inverted result is returned.
        return bitmap.Invert();
      }
    }

    #endregion
  }
}
