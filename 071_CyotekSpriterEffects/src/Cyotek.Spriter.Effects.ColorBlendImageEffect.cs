using System.Drawing;
using Cyotek.Drawing;

namespace Cyotek.Spriter.Effects
{
  /// <summary>
  /// Defines an effect that can be applied to a <see cref="SpriteImage" />.
  /// </summary>
  public sealed class ColorBlendImageEffect : EffectBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorBlendImageEffect"/> class.
    /// </summary>
    public ColorBlendImageEffect()
    {
      SmallNameName = $"{nameof(Cyotek.Spriter)}.{nameof(Cyotek.Spriter.Effects)}.Resources.ColorBlend.png";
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
    public override string Name => "Color Blend";

    /// <summary>
    /// Gets the type the settings are typed as.
    /// </summary>
    public override System.Type SettingsType => typeof(ColorBlendSettings);

    #endregion

    #region Public Methods

    /// <summary>
    /// Processes the image.
    /// </summary>
    /// <param name="image">The image to process.</param>
    public override Image ProcessImage(SpriteImage image, object settings)
    {
      Image results;
      ColorBlendSettings effectSettings;
      Color blendColor;
      int alpha;

      results = null;

      // A settings object of any other type, or null, gives a null result rather than an
      // exception.
      effectSettings = settings as ColorBlendSettings;
      if (effectSettings != null)
      {
        blendColor = effectSettings.BlendColor;
        // Alpha is a 0-100 percentage scaled to a 0-255 byte range. 100 gives about 255 and 50
        // about 127, and the cast truncates rather than rounds.
        alpha = (int)(2.55f * effectSettings.Alpha);

        // The source bitmap is disposed when this block ends, so only the value returned by
        // BlendWithColor outlives the call.
        using (Bitmap bitmap = (Bitmap)image.GetOriginalImage())
        {
          // When the sprite has no original image, the result stays null.
          if (bitmap != null)
          {
            results = bitmap.BlendWithColor(blendColor, alpha);
          }
        }
      }

      return results;
    }

    #endregion
  }
}
