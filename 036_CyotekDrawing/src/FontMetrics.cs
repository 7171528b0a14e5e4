namespace Cyotek.Drawing
{
  /// <summary>
  /// Vertical metrics of a font, in pixels.
  /// </summary>
  public abstract class FontMetrics
  {
    #region Properties

    public abstract float Ascent { get; }

    public abstract float Descent { get; }

    public abstract float LineSpacing { get; }

    #endregion
  }
}
