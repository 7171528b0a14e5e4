/*
 * Event data carrying an exception plus a flag that handlers set to report they dealt with it; the
 * protected constructor and setter let derived classes supply the exception later.
 */
using System;

namespace Cyotek
{
  public class ExceptionEventArgs : EventArgs
  {
    #region Fields

    private Exception _exception;
    private bool _exceptionHandled;

    #endregion

    #region Constructors

    public ExceptionEventArgs(Exception exception)
      : this()
    {
      this.Exception = exception;
    }

    protected ExceptionEventArgs()
    {
    }

    #endregion

    #region Properties

    public Exception Exception
    {
      get { return this._exception; }
      protected set { this._exception = value; }
    }

    public bool ExceptionHandled
    {
      get { return this._exceptionHandled; }
      set { this._exceptionHandled = value; }
    }

    #endregion
  }
}
