/*
 * Settings for the two-colour reduction: a threshold, defaulting to 127, and the source of the
 * compared value, which is either the weighted grey value or a single channel. Both are copied
 * through the copy constructor by Clone, and the base copies the dithering settings.
 */
namespace Cyotek.Drawing.Imaging.Effects
{
  public sealed class DecreaseColorDepth1BitConfigToken : DecreaseColorDepthConfigToken
  {
    #region Constructors

    public DecreaseColorDepth1BitConfigToken()
    {
      this.Threshold = 127;
    }

    public DecreaseColorDepth1BitConfigToken(DecreaseColorDepth1BitConfigToken copyFrom) : base(copyFrom)
    {
      this.Threshold = copyFrom.Threshold;
      this.PaletteComponent = copyFrom.PaletteComponent;
    }

    #endregion

    #region Public Properties

    public PaletteComponent PaletteComponent { get; set; }

    /// <summary>
    /// A compared value below the threshold becomes black; any other value becomes white.
    /// </summary>
    public byte Threshold { get; set; }

    #endregion

    #region Overridden Methods

    public override EffectConfigToken Clone()
    {
      return new DecreaseColorDepth1BitConfigToken(this);
    }

    #endregion
  }
}
