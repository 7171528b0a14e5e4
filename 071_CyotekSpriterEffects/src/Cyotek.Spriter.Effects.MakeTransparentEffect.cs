using System.Drawing;
using Cyotek.Drawing;

namespace Cyotek.Spriter.Effects
{
  /// <summary>
  /// Defines an effect that can be applied to a <see cref="SpriteImage"/>.
  /// </summary>
  public sealed class MakeTransparentEffect : EffectBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MakeTransparentEffect" /> class.
    /// </summary>
    public MakeTransparentEffect()
    {
      this.SmallNameName = $"{nameof(Cyotek.Spriter)}.{nameof(Cyotek.Spriter.Effects)}.Resources.MakeTransparent.png";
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
    public override string Name => "Make Transparent";

    /// <summary>
    /// Gets the type the settings are typed as.
    /// </summary>
    public override System.Type SettingsType => typeof(MakeTransparentSettings);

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
      MakeTransparentSettings replaceSettings = settings as MakeTransparentSettings;

      if (replaceSettings != null)
      {
        Color replaceColor;

        replaceColor = replaceSettings.OriginalColor;

        // The source bitmap is disposed when this block ends. Only the result is returned.
        using (Bitmap bitmap = (Bitmap)image.GetOriginalImage())
        {
          if (bitmap != null)
          {
            // This reuses the replace-colour operation with Color.Transparent, which is white with
            // zero alpha, as the replacement.
            results = bitmap.ReplaceColors(replaceColor, Color.Transparent);
          }
        }
      }

      return results;
    }

    #endregion
  }
}
