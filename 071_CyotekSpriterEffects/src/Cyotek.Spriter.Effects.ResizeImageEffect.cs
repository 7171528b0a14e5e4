using System.Drawing;
using Cyotek.Drawing;

namespace Cyotek.Spriter.Effects
{
  /// <summary>
  /// Defines an effect that can be applied to a <see cref="SpriteImage"/>.
  /// </summary>
  public sealed class ResizeImageEffect : EffectBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ResizeImageEffect" /> class.
    /// </summary>
    public ResizeImageEffect()
    {
      // This is the menu icon's resource name, which GetImage prefixes with this type's namespace
      // and ".Resources.".
      this.SmallNameName =
        $"{nameof(Cyotek.Spriter)}.{nameof(Cyotek.Spriter.Effects)}.Resources.Resize.png";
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
    public override string Name => "Resize";

    /// <summary>
    /// Gets the type the settings are typed as.
    /// </summary>
    public override System.Type SettingsType => typeof(ResizeImageSettings);

    #endregion

    #region Public Methods

    /// <summary>
    /// Processes the image.
    /// </summary>
    /// <param name="image">The image to process.</param>
    public override Image ProcessImage(SpriteImage image, object settings)
    {
      Image results;
      ResizeImageSettings effectSettings;

      results = null;

      // Any other settings type, or null, gives a null result.
      effectSettings = settings as ResizeImageSettings;
      if (effectSettings != null)
      {
        // The source bitmap is disposed when this block ends. Only the resized result is returned.
        using (Bitmap bitmap = (Bitmap)image.GetOriginalImage())
        {
          if (bitmap != null)
          {
            // Both the scale factor and the resampling mode come straight from settings without
            // checks.
            results = bitmap.Resize(effectSettings.Scale, effectSettings.InterpolationMode);
          }
        }
      }

      return results;
    }

    #endregion
  }
}
