namespace Cyotek.GifAnimator.Windows.Forms
{
  /// <summary>
  /// What to do with an imported image larger than the animation.
  /// </summary>
  public enum ImportImageAction
  {
    ResizeAnimation,

    CropImage,

    ResizeImage
  }
}
