/*
 * Event data pairing a single animation frame with the file name it is exported to, set once by
 * the public constructor.
 */
using System;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator
{
  public class ExportFrameEventArgs : EventArgs
  {
    #region  Fields

    private IAnimationFrame _frame;

    private string _fileName;

    #endregion

    #region  Constructors

    public ExportFrameEventArgs(IAnimationFrame frame, string fileName)
      : this()
    {
      _frame = frame;
      _fileName = fileName;
    }

    /// <summary>
    /// Leaves both values null so a derived class can assign them through the protected setters.
    /// </summary>
    protected ExportFrameEventArgs()
    {
    }

    #endregion

    #region  Properties

    public string FileName
    {
      get { return _fileName; }
      protected set { _fileName = value; }
    }

    public IAnimationFrame Frame
    {
      get { return _frame; }
      protected set { _frame = value; }
    }

    #endregion
  }
}
