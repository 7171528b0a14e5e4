using System;

namespace Cyotek.Spriter
{
  /// <summary>
  /// Carries an exception through the ExceptionEventArgs base for layout events.
  /// </summary>
  public class LayoutEventArgs : ExceptionEventArgs
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LayoutEventArgs" /> class.
    /// </summary>
    /// <param name="exception">The exception.</param>
    public LayoutEventArgs(Exception exception)
      : base(exception)
    {
    }

    /// <summary>
    /// Lets derived types construct the arguments without supplying an exception.
    /// </summary>
    protected LayoutEventArgs()
    {
    }

    #endregion Constructors
  }
}
