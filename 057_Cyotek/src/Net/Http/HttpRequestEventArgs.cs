/*
 * Event data that carries an IHttpRequest, fixed at construction and exposed read-only as Request.
 */
using System;

namespace Cyotek.Net.Http
{
  public class HttpRequestEventArgs : EventArgs
  {
    #region Constructors

    public HttpRequestEventArgs(IHttpRequest request)
    {
      this.Request = request;
    }

    #endregion

    #region Properties

    public IHttpRequest Request { get; }

    #endregion
  }
}
