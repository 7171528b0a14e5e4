/*
 * Event data naming an animation and the file it is exported to; the values are fixed at
 * construction and only derived classes may replace them.
 */
using System;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator
{
  public class ExportAnimationEventArgs : EventArgs
  {
    #region Fields

    private IAnimation _animation;

    private string _fileName;

    #endregion

    #region Constructors

    public ExportAnimationEventArgs(IAnimation animation, string fileName)
      : this()
    {
      this.Animation = animation;
      this.FileName = fileName;
    }

    /// <summary>
    /// Lets a derived class build empty arguments and fill them in through the protected setters.
    /// </summary>
    protected ExportAnimationEventArgs()
    {
    }

    #endregion

    #region Properties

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
