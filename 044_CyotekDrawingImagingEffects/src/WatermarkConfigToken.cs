/*
 * Holds the watermark effect's settings as plain mutable properties. A new token starts with Alpha
 * 100 and an empty margin. Clone builds a copy through the copy constructor.
 */
using Cyotek.Drawing;

namespace Cyotek.Drawing.Imaging.Effects
{
  public sealed class WatermarkConfigToken : EffectConfigToken
  {
    #region Constructors

    public WatermarkConfigToken()
    {
      this.Alpha = 100;
      this.Margin = Cyotek.BoxPadding.Empty;
    }

    /// <summary>
    /// This chains to the default constructor so the defaults run first, then every property is
    /// overwritten from copyFrom. A null copyFrom throws on the first read.
    /// </summary>
    public WatermarkConfigToken(WatermarkConfigToken copyFrom)
      : this()
    {
      this.FileName = copyFrom.FileName;
      this.Angle = copyFrom.Angle;
      this.Alpha = copyFrom.Alpha;
      this.X = copyFrom.X;
      this.Y = copyFrom.Y;
      this.IgnoreTransparentPixels = copyFrom.IgnoreTransparentPixels;
      this.Layout = copyFrom.Layout;
      this.Anchor = copyFrom.Anchor;
      this.Margin = copyFrom.Margin;
    }

    #endregion

    #region Properties

    public int Alpha { get; set; }

    public AnchorEdge Anchor { get; set; }

    public int Angle { get; set; }

    public string FileName { get; set; }

    public bool IgnoreTransparentPixels { get; set; }

    public WatermarkLayout Layout { get; set; }

    public int X { get; set; }

    public int Y { get; set; }

    public Cyotek.BoxPadding Margin { get; set; }

    #endregion

    #region Overrides of EffectConfigToken

    /// <summary>
    /// The result is a new object, so setting properties on it leaves this token's values
    /// unchanged.
    /// </summary>
    public override EffectConfigToken Clone()
    {
      return new WatermarkConfigToken(this);
    }

    #endregion
  }
}
