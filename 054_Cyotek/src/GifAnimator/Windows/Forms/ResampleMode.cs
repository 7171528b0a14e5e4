namespace Cyotek.GifAnimator.Windows.Forms
{
  /// <summary>
  /// The interpolation used when an image is resized.
  /// </summary>
  public enum ResampleMode
  {
    NearestNeighbor,

    Bilinear,

    Bicubic
  }
}
