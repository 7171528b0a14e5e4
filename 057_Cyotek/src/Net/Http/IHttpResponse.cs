/*
 * Read-only view of an HTTP response: status, headers, cookies, content type, length and encoding,
 * plus the request it answers. The body is available as a stream, and the response is disposable
 * as well as closable.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Cyotek.Net.Http
{
  public interface IHttpResponse : IDisposable
  {
    #region Properties

    string CharacterSet { get; }

    ContentEncoding ContentEncoding { get; }

    long ContentLength { get; }

    string ContentType { get; }

    CookieCollection Cookies { get; }

    Encoding Encoding { get; }

    HttpHeaderCollection Headers { get; }

    string LastModified { get; }

    string Method { get; }

    IHttpRequest OriginalRequest { get; }

    Version ProtocolVersion { get; }

    HttpStatusCode StatusCode { get; }

    string StatusDescription { get; }

    Uri Uri { get; }

    #endregion

    #region Methods

    void Close();

    Stream GetResponseStream();

    #endregion
  }
}
