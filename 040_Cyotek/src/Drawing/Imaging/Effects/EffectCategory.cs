namespace Cyotek.Drawing.Imaging.Effects
{
  /// <summary>
  /// Groups effects for display. None means the effect has declared no category.
  /// </summary>
  public enum EffectCategory
  {
    /// <summary>
    /// The effect category is not specified
    /// </summary>
    None = 0,

    /// <summary>
    /// The effect category matches that of Effect
    /// </summary>
    Effect = 1,

    /// <summary>
    /// The effect category matches that of Adjustment
    /// </summary>
    ColorAdjustment = 2,

    Image = 3,

    Stylize = 4
  }
}
