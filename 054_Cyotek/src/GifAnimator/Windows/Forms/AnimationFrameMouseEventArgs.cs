using System.Windows.Forms;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.Windows.Forms
{
  /// <summary>
  /// A mouse event over an <see cref="ImageReel"/>, with the frame under the pointer (or <c>null</c>).
  /// </summary>
  public class AnimationFrameMouseEventArgs : MouseEventArgs
  {
    #region Constructors

    public AnimationFrameMouseEventArgs(IAnimationFrame frame, MouseEventArgs e)
      : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
    {
      this.Frame = frame;
    }

    #endregion

    #region Properties

    public IAnimationFrame Frame { get; }

    #endregion
  }
}
