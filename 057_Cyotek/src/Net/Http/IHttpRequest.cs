/*
 * Settable description of one HTTP request: target Uri, method, headers, encodings, ETag and
 * IfModifiedSince values, posted data or a raw buffer, timeout, protocol version, and redirect and
 * keep-alive choices.
 */
using System;
using System.Text;

namespace Cyotek.Net.Http
{
  public interface IHttpRequest
  {
    #region Properties

    bool AllowAutoRedirect { get; set; }

    ContentEncoding ContentEncoding { get; set; }

    string ContentType { get; set; }

    Encoding Encoding { get; set; }

    string ETag { get; set; }

    HttpHeaderCollection Headers { get; set; }

    DateTime IfModifiedSince { get; set; }

    bool KeepAlive { get; set; }

    string Method { get; set; }

    object PostValues { get; set; }

    Version ProtocolVersion { get; set; }

    byte[] RequestBuffer { get; set; }

    int Timeout { get; set; }

    Uri Uri { get; set; }

    string UserAgent { get; set; }

    #endregion
  }
}
