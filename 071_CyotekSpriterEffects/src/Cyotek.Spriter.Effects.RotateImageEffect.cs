using System.Drawing;
using Cyotek.Drawing;

namespace Cyotek.Spriter.Effects
{
  /// <summary>
  /// Defines an effect that can be applied to a <see cref="SpriteImage"/>.
  /// </summary>
  public sealed class RotateImageEffect : EffectBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RotateImageEffect" /> class.
    /// </summary>
    public RotateImageEffect()
    {
      // This is the menu icon's resource name. GetImage prefixes it with this type's namespace and
      // ".Resources.".
      this.SmallNameName = $"{nameof(Cyotek.Spriter)}.{nameof(Cyotek.Spriter.Effects)}.Resources.Rotate.png";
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
    public override string Name => "Rotate";

    /// <summary>
    /// Gets the type the settings are typed as.
    /// </summary>
    public override System.Type SettingsType => typeof(RotateImageSettings);

    #endregion

    #region Public Methods

    /// <summary>
    /// Processes the image.
    /// </summary>
    /// <param name="image">The image to process.</param>
    public override Image ProcessImage(SpriteImage image, object settings)
    {
      Image results = null;
      // Any other settings type, or null, gives a null result.
      RotateImageSettings effectSettings = settings as RotateImageSettings;

      if (effectSettings != null)
      {
        // The source bitmap is disposed when this block ends. Only the rotated result is returned.
        using (Bitmap bitmap = (Bitmap)image.GetOriginalImage())
        {
          if (bitmap != null)
          {
            // Angle is passed through as stored, in degrees clockwise.
            results = bitmap.Rotate(effectSettings.Angle);
          }
        }
      }

      return results;
    }

    #endregion
  }
}
