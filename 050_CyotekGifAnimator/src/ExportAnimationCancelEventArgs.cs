/*
 * Event data for exporting an animation to a file, which a handler can cancel through the
 * inherited Cancel property.
 */
using Cyotek.Drawing;

namespace Cyotek.GifAnimator
{
  public class ExportAnimationCancelEventArgs : System.ComponentModel.CancelEventArgs
  {
    #region Instance Fields

    private IAnimation _animation;

    private string _fileName;

    #endregion

    #region Constructors

    public ExportAnimationCancelEventArgs(IAnimation animation, string fileName)
      : this()
    {
      this.Animation = animation;
      this.FileName = fileName;
    }

    /// <summary>
    /// Prevents a default instance of the <see cref="ExportAnimationCancelEventArgs"/> class from being
    /// created.
    /// </summary>
    protected ExportAnimationCancelEventArgs()
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// The setters are protected, so only derived classes can change the animation or the file name
    /// after construction.
    /// </summary>
    public IAnimation Animation
    {
      get { return _animation; }
      protected set { _animation = value; }
    }

    public string FileName
    {
      get { return _fileName; }
      protected set { _fileName = value; }
    }

    #endregion
  }
}
