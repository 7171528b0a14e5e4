using System.IO;

namespace Cyotek.Drawing.Imaging
{
  /// <summary>
  /// Base of the animation file writers passed to <see cref="IAnimation.Save(Stream, AnimationEncoder)"/>.
  /// </summary>
  public abstract class AnimationEncoder
  {
    #region Methods

    /// <summary>
    /// Returns <c>true</c> if the frame can be stored by this format as it is.
    /// </summary>
    public abstract bool IsOptimized(IAnimationFrame frame);

    /// <summary>
    /// Writes the animation to the stream.
    /// </summary>
    public abstract void Save(Stream stream, IAnimation animation);

    #endregion
  }
}
