/*
 * Event data for exporting a single frame to a file, which a handler can cancel through the
 * inherited Cancel property.
 */
using Cyotek.Drawing;

namespace Cyotek.GifAnimator
{
  public class ExportFrameCancelEventArgs : System.ComponentModel.CancelEventArgs
  {
    #region Instance Fields

    private IAnimationFrame _frame;

    /// <summary>
    /// Read-only, so only the public constructor sets the file name; the protected parameterless
    /// constructor leaves it null.
    /// </summary>
    private readonly string _fileName;

    #endregion

    #region Constructors

    public ExportFrameCancelEventArgs(IAnimationFrame frame, string fileName)
      : this()
    {
      _frame = frame;
      _fileName = fileName;
    }

    /// <summary>
    /// Prevents a default instance of the <see cref="ExportFrameCancelEventArgs"/> class from being
    /// created.
    /// </summary>
    protected ExportFrameCancelEventArgs()
    {
    }

    #endregion

    #region Properties

    public string FileName
    {
      get { return _fileName; }
    }

    public IAnimationFrame Frame
    {
      get { return _frame; }
      protected set { _frame = value; }
    }

    #endregion
  }
}
