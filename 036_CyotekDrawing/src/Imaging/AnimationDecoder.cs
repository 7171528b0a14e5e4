using System.IO;

namespace Cyotek.Drawing.Imaging
{
  /// <summary>
  /// Base of the animation file readers.
  /// </summary>
  public abstract class AnimationDecoder
  {
    #region Methods

    /// <summary>
    /// Returns <c>true</c> if the stream holds data this decoder reads.
    /// </summary>
    public abstract bool CanLoad(Stream stream);

    /// <summary>
    /// Reads an animation from the stream.
    /// </summary>
    public abstract IAnimation Load(Stream stream);

    #endregion
  }
}
