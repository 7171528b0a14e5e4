using System.Drawing;
using Cyotek.Drawing;

namespace Cyotek.Spriter.Effects
{
  /// <summary>
  /// Defines an effect that can be applied to a <see cref="SpriteImage"/>.
  /// </summary>
  public sealed class EmbossImageEffect : EffectBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="EmbossImageEffect" /> class.
    /// </summary>
    public EmbossImageEffect()
    {
      this.SmallNameName = $"{nameof(Cyotek.Spriter)}.{nameof(Cyotek.Spriter.Effects)}.Resources.Emboss.png";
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
    public override string Name => "Emboss";

    /// <summary>
    /// Gets the type the settings are typed as.
    /// </summary>
    public override System.Type SettingsType => typeof(EmbossImageSettings);

    #endregion

    #region Public Methods

    /// <summary>
    /// Processes the image.
    /// </summary>
    /// <param name="image">The image to process.</param>
    public override Image ProcessImage(SpriteImage image, object settings)
    {
      Image results = null;
      EmbossImageSettings effectSettings = settings as EmbossImageSettings;

      // Any other settings type, or null, gives a null result.
      if (effectSettings != null)
      {
        // The image is used as returned, without the Bitmap cast the other effects make.
        using (Image bitmap = image.GetOriginalImage())
        {
          if (bitmap != null)
          {
            Filter filter;

            // Only the diagonal of the 3x3 kernel comes from settings. With the defaults 2, -1 and
            // -1 the kernel sums to zero, so a flat area adds nothing and ends at the offset of
            // 127.
            filter = new Filter
                     {
                       Weight = 1.0F,
                       Offset = 127,
                       Kernel = new float[,]
                                {
                                  {
                                    effectSettings.Filter1, 0, 0
                                  },
                                  {
                                    0, effectSettings.Filter2, 0
                                  },
                                  {
                                    0, 0, effectSettings.Filter3
                                  }
                                }
                     };

            // The source image is disposed after filtering. Only the filtered result is returned.
            results = bitmap.ApplyFilter(filter);
          }
        }
      }

      return results;
    }

    #endregion
  }
}
