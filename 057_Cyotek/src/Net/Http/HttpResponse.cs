/*
 * Represents the answer to an HTTP request, either built from a URI, status code and method or
 * wrapped around a live HttpWebResponse by FromWebResponse. Header-derived values such as content
 * length, type and encoding are read on demand from the header collection. The wrapped response
 * stays open so its body stream can be read until Close or Dispose releases it; Dispose goes
 * through Close, and both act only once.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;

namespace Cyotek.Net.Http
{
  public class HttpResponse : IHttpResponse, IDisposable
  {
    #region Fields

    private string _characterSet;

    private CookieCollection _cookies;

    private bool _disposed;

    private Encoding _encoding;

    private HttpHeaderCollection _headers;

    private bool _isClosed;

    private string _method;

    private IHttpRequest _originalRequest;

    private Version _protocolVersion;

    private HttpWebResponse _response;

    private HttpStatusCode _statusCode;

    private Uri _uri;

    #endregion

    #region Constructors

    /// <summary>
    /// Chains to the protected constructor for an empty header collection, then takes Uri and
    /// Method from the request at construction time.
    /// </summary>
    public HttpResponse(IHttpRequest request)
      : this()
    {
      _originalRequest = request;
      _uri = request.Uri;
      _method = request.Method;
    }

    /// <summary>
    /// Supplies GET as the method.
    /// </summary>
    public HttpResponse(Uri uri, HttpStatusCode statusCode)
      : this(uri, statusCode, "GET")
    {
    }

    public HttpResponse(Uri uri, HttpStatusCode statusCode, string method)
    {
      _uri = uri;
      _statusCode = statusCode;
      _method = method;
    }

    public HttpResponse(IHttpRequest request, HttpStatusCode statusCode)
      : this(request)
    {
      _statusCode = statusCode;
    }

    protected HttpResponse()
    {
      _headers = new HttpHeaderCollection();
    }

    #endregion

    #region IHttpResponse Members

    public string CharacterSet
    {
      get { return _characterSet; }
      protected set { _characterSet = value; }
    }

    public ContentEncoding ContentEncoding
    {
      get { return HttpClient.GetContentEncoding(this.Headers[HttpResponseHeader.ContentEncoding]); }
    }

    public long ContentLength
    {
      // A missing or empty Content-Length reads as 0; otherwise the text is converted, e.g. "1024"
      // gives 1024, and non-numeric text makes Convert.ToInt64 throw.
      get
      {
        String content;
        long result;

        content = this.Headers[HttpResponseHeader.ContentLength];

        if (String.IsNullOrEmpty(content))
        {
          result = 0L;
        }
        else
        {
          result = Convert.ToInt64(content);
        }

        return result;
      }
    }

    public string ContentType
    {
      get { return this.Headers[HttpResponseHeader.ContentType]; }
    }

    public CookieCollection Cookies
    {
      get { return _cookies; }
      set { _cookies = value; }
    }

    public Encoding Encoding
    {
      get
      {
        // Worked out from the Content-Type header on first read and cached; while the lookup
        // yields null it is repeated on every read.
        if (_encoding == null)
        {
          _encoding = HttpClient.GetEncodingFromContentType(this.Headers["Content-Type"], null);
        }

        return _encoding;
      }
    }

    public HttpHeaderCollection Headers
    {
      get { return _headers; }
      protected set { _headers = value; }
    }

    [Browsable(false)]
    public bool IsClosed
    {
      get { return _isClosed; }
    }

    public string LastModified
    {
      get { return this.Headers[HttpResponseHeader.LastModified]; }
    }

    public string Method
    {
      get { return _method; }
      protected set { _method = value; }
    }

    public IHttpRequest OriginalRequest
    {
      get { return _originalRequest; }
      protected set { _originalRequest = value; }
    }

    public Version ProtocolVersion
    {
      get { return _protocolVersion; }
      protected set { _protocolVersion = value; }
    }

    public HttpStatusCode StatusCode
    {
      get { return _statusCode; }
      protected set { _statusCode = value; }
    }

    public string StatusDescription
    {
      get { return HttpClient.GetStatusDesription(StatusCode); }
    }

    public Uri Uri
    {
      get
      {
        // Falls back to the original request's URI when none was set here, and gives null if
        // neither exists.
        return _uri ?? (this.OriginalRequest?.Uri);
      }
      protected set { _uri = value; }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Write-only hook for attaching the live response whose stream GetResponseStream returns and
    /// Close releases.
    /// </summary>
    internal HttpWebResponse WebResponse
    {
      set { _response = value; }
    }

    #endregion

    #region Members

    public virtual void Close()
    {
      // _isClosed makes repeat calls do nothing; after closing, GetResponseStream returns null
      // because the reference is dropped.
      if (!_isClosed)
      {
        if (_response != null)
        {
          _response.Close();
        }

        _response = null;
        _isClosed = true;
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Null when no web response is attached or after Close; otherwise each call asks the wrapped
    /// response for its stream.
    /// </summary>
    public Stream GetResponseStream()
    {
      return _response == null ? null : _response.GetResponseStream();
    }

    #endregion

    #region Internal Members

    /// <summary>
    /// Copies the headers into a new collection made read-only, keeps the live response for
    /// GetResponseStream, and leaves OriginalRequest unset for SetOriginalRequest to fill; the
    /// caller must Close or Dispose the result to release the response.
    /// </summary>
    internal static HttpResponse FromWebResponse(HttpWebResponse response)
    {
      HttpHeaderCollection headers;

      headers = new HttpHeaderCollection();
      headers.LoadFrom(response.Headers);
      headers.MakeReadOnly();

      return new HttpResponse
               {
                 Uri = response.ResponseUri,
                 Method = response.Method,
                 StatusCode = (HttpStatusCode)response.StatusCode,
                 CharacterSet = response.CharacterSet,
                 Headers = headers,
                 _response = response,
                 _cookies = response.Cookies,
                 _protocolVersion = response.ProtocolVersion
               };
    }

    internal void SetOriginalRequest(IHttpRequest request)
    {
      _originalRequest = request;
    }

    #endregion

    #region Protected Members

    /// <summary>
    /// Only the disposing path closes the wrapped response; _disposed keeps this to a single run.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        if (disposing)
        {
          this.Close();
        }

        _disposed = true;
      }
    }

    #endregion
  }
}
