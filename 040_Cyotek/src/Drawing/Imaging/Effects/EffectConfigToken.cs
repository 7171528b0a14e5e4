using System;

namespace Cyotek.Drawing.Imaging.Effects
{
  /// <summary>
  /// Base for an effect's settings. Tokens are serialisable and are written to and read from JSON
  /// preset files, so subclasses must implement Clone as a deep copy.
  /// </summary>
  [Serializable]
  public abstract class EffectConfigToken
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="EffectConfigToken"/> class.
    /// </summary>
    protected EffectConfigToken()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EffectConfigToken"/> class.
    /// </summary>
    /// <param name="copyMe">The token to copy.</param>
    protected EffectConfigToken(EffectConfigToken copyMe)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Must return an independent copy so an editor can change settings without altering the token
    /// in use.
    /// </summary>
    public abstract EffectConfigToken Clone();

    #endregion
  }
}
