namespace Cyotek.GifAnimator.Windows.Forms
{
  /// <summary>
  /// How a new size is given: in pixels, as a change from the original, or as a percentage of it.
  /// </summary>
  public enum SizeMode
  {
    Absolute,

    Relative,

    Percentage
  }
}
