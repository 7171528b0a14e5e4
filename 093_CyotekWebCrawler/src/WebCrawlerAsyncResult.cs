/*
 * An immutable outcome of a crawl operation: a success flag and an optional exception. Both are
 * fixed in the constructor and cannot be changed afterwards.
 */
using System;

namespace Cyotek.Web.Crawler
{
  public sealed class WebCrawlerAsyncResult
  {
    # region Instance Fields

    private Exception _exception;
    private bool _result;

    #endregion

    # region Constructors

    /// <summary>
    /// Result and Exception are stored exactly as passed in; the constructor does no checks on
    /// them.
    /// </summary>
    public WebCrawlerAsyncResult(bool result, Exception exception)
    {
      this.Result = result;
      this.Exception = exception;
    }

    #endregion

    #region Properties

    public Exception Exception
    {
      get { return this._exception; }
      private set { this._exception = value; }
    }

    public bool Result
    {
      get { return this._result; }
      private set { this._result = value; }
    }

    #endregion
  }
}
