/*
 * Event data that carries an IHttpResponse, set once by the constructor and exposed read-only as
 * Response.
 */
using System;

namespace Cyotek.Net.Http
{
  public class HttpResponseEventArgs : EventArgs
  {
    #region Constructors

    public HttpResponseEventArgs(IHttpResponse response)
    {
      this.Response = response;
    }

    #endregion

    #region Properties

    public IHttpResponse Response { get; }

    #endregion
  }
}
