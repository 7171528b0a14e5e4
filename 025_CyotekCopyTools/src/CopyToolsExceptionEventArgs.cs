namespace Cyotek.CopyTools
{
  using System;

  /// <summary>
  /// Provides data for an event raised when an exception occurs.
  /// </summary>
  public class CopyToolsExceptionEventArgs : EventArgs
  {
    #region Fields

    private Exception _exception;

    private bool _exceptionHandled;

    #endregion

    #region Constructors

    /// <summary>
    /// Stores the exception through the protected setter, so only this class or a subclass can
    /// replace it later.
    /// </summary>
    public CopyToolsExceptionEventArgs(Exception exception)
      : this()
    {
      this.Exception = exception;
    }

    protected CopyToolsExceptionEventArgs()
    {
    }

    #endregion

    #region Properties

    public Exception Exception
    {
      protected set
      {
        this._exception = value;
      }
      get
      {
        return this._exception;
      }
    }

    /// <summary>
    /// Gets or sets whether the exception was handled or not
    /// </summary>
    public bool ExceptionHandled
    {
      get
      {
        return this._exceptionHandled;
      }
      // Handlers set this to report that they dealt with the exception; it starts as false.
      set
      {
        this._exceptionHandled = value;
      }
    }

    #endregion
  }
}
