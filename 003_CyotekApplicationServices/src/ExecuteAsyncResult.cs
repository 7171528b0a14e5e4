/*
 * Wraps the result of an execute callback as one exception, fixed at construction because the
 * property setter is private; the exception may be null.
 */
namespace Cyotek.ApplicationServices
{
  using System;

  public sealed class ExecuteAsyncResult
  {
    #region Fields

    private Exception _exception;

    #endregion Fields

    #region Constructors

    public ExecuteAsyncResult(Exception exception)
    {
      this.Exception = exception;
    }

    #endregion Constructors

    #region Properties

    public Exception Exception
    {
      get
      {
        return _exception;
      }
      private set
      {
        _exception = value;
      }
    }
    #endregion Properties
  }
}
