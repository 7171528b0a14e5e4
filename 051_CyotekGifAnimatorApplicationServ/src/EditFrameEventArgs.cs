/*
 * Carries the frame being edited and its file name to event handlers. The public constructor sets
 * both, and only derived classes can change them afterwards.
 */
using System;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.ApplicationServices
{
  public class EditFrameEventArgs : EventArgs
  {
    #region Fields

    private string _fileName;

    private IAnimationFrame _frame;

    #endregion

    #region Constructors

    public EditFrameEventArgs(IAnimationFrame frame, string fileName)
      : this()
    {
      this.Frame = frame;
      this.FileName = fileName;
    }


    /// <summary>
    /// Lets derived classes start empty and fill the properties through the protected setters.
    /// </summary>
    protected EditFrameEventArgs()
    { }

    #endregion

    #region Properties

    public string FileName
    {
      get { return this._fileName; }
      protected set { this._fileName = value; }
    }


    public IAnimationFrame Frame
    {
      get { return this._frame; }
      protected set { this._frame = value; }
    }

    #endregion
  }
}
