using System.Drawing;
using Cyotek.Drawing;

namespace Cyotek.Spriter.Effects
{
  /// <summary>
  /// Defines an effect that can be applied to a <see cref="SpriteImage"/>.
  /// </summary>
  public sealed class ReplaceColorEffect : EffectBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ReplaceColorEffect" /> class.
    /// </summary>
    public ReplaceColorEffect()
    {
      this.SmallNameName = $"{nameof(Cyotek.Spriter)}.{nameof(Cyotek.Spriter.Effects)}.Resources.Replace.png";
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
    public override string Name => "Replace";

    /// <summary>
    /// Gets the type the settings are typed as.
    /// </summary>
    public override System.Type SettingsType => typeof(ReplaceColorSettings);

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
      ReplaceColorSettings effectSettings = settings as ReplaceColorSettings;

      if (effectSettings != null)
      {
        // The source bitmap is disposed when this block ends. Only the result is returned.
        using (Bitmap bitmap = (Bitmap)image.GetOriginalImage())
        {
          if (bitmap != null)
          {
            // The argument order is the colour to find, then the colour to write.
            results = bitmap.ReplaceColors(effectSettings.SourceColor, effectSettings.ReplacementColor);
          }
        }
      }

      return results;
    }

    #endregion
  }
}
