/*
 * Contract of an HTTP client: request defaults (accept headers, encoding, buffer size, keep-alive,
 * proxy, user agent), GET and HEAD calls that return IHttpResponse, and reading a response as
 * text.
 */
using System;

namespace Cyotek.Net.Http
{
  public interface IHttpClient
  {
    #region Properties

    string AcceptContentTypes { get; set; }

    string AcceptLanguage { get; set; }

    int BufferSize { get; set; }

    ContentEncoding DefaultContentEncoding { get; set; }

    bool KeepAlive { get; set; }

    IProxySettings Proxy { get; set; }

    string UserAgent { get; set; }

    #endregion

    #region Methods

    IHttpResponse Get(Uri uri);

    string GetResponseString(IHttpResponse response);

    IHttpResponse Head(Uri uri);

    #endregion
  }
}
