/*
 * Holds the settings of one outgoing HTTP request as plain get/set properties behind IHttpRequest,
 * with static helpers that build GET, HEAD and POST requests from a URI on top of the constructor
 * defaults.
 */
using System;
using System.Net;
using System.Text;

namespace Cyotek.Net.Http
{
  public class HttpRequest : IHttpRequest
  {
    #region Fields

    private bool _allowAutoRedirect;

    private ContentEncoding _contentEncoding;

    private string _contentType;

    private Encoding _encoding;

    private string _etag;

    private HttpHeaderCollection _headers;

    private DateTime _ifModifiedSince;

    private bool _keepAlive;

    private string _method;

    /// <summary>
    /// Typed as object; this class stores whatever it is given without checking its shape.
    /// </summary>
    private object _postValues;

    private Version _protocolVersion;

    /// <summary>
    /// Holds the array reference as given; no copy is taken on get or set.
    /// </summary>
    private byte[] _requestBuffer;

    private int _timeout;

    private Uri _uri;

    private string _userAgent;

    #endregion

    #region Constructors

    /// <summary>
    /// Defaults are UTF-8 encoding, HttpClient's default method, keep-alive on, an empty header
    /// collection and HTTP/1.1; AllowAutoRedirect stays false, Timeout stays 0 and IfModifiedSince
    /// stays DateTime.MinValue until set.
    /// </summary>
    public HttpRequest()
    {
      _encoding = Encoding.UTF8;
      _method = HttpClient.DefaultMethod;
      _keepAlive = true;
      _headers = new HttpHeaderCollection();
      _protocolVersion = HttpVersion.Version11;
    }

    #endregion

    #region IHttpRequest Members

    public bool AllowAutoRedirect
    {
      get { return _allowAutoRedirect; }
      set { _allowAutoRedirect = value; }
    }

    public ContentEncoding ContentEncoding
    {
      get { return _contentEncoding; }
      set { _contentEncoding = value; }
    }

    public string ContentType
    {
      get { return _contentType; }
      set { _contentType = value; }
    }

    public Encoding Encoding
    {
      get { return _encoding; }
      set { _encoding = value; }
    }

    public string ETag
    {
      get { return _etag; }
      set { _etag = value; }
    }

    /// <summary>
    /// The whole collection can be swapped out, so setting null here leaves the request with no
    /// header collection at all.
    /// </summary>
    public HttpHeaderCollection Headers
    {
      get { return _headers; }
      set { _headers = value; }
    }

    public DateTime IfModifiedSince
    {
      get { return _ifModifiedSince; }
      set { _ifModifiedSince = value; }
    }

    public bool KeepAlive
    {
      get { return _keepAlive; }
      set { _keepAlive = value; }
    }

    public string Method
    {
      get { return _method; }
      set { _method = value; }
    }

    public object PostValues
    {
      get { return _postValues; }
      set { _postValues = value; }
    }

    public Version ProtocolVersion
    {
      get { return _protocolVersion; }
      set { _protocolVersion = value; }
    }

    public byte[] RequestBuffer
    {
      get { return _requestBuffer; }
      set { _requestBuffer = value; }
    }

    public int Timeout
    {
      get { return _timeout; }
      set { _timeout = value; }
    }

    public Uri Uri
    {
      get { return _uri; }
      set { _uri = value; }
    }

    public string UserAgent
    {
      get { return _userAgent; }
      set { _userAgent = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Each factory sets only Uri and Method, plus PostValues for POST; every other property keeps
    /// the constructor default.
    /// </summary>
    public static IHttpRequest CreateGetRequest(Uri uri)
    {
      return new HttpRequest { Uri = uri, Method = HttpClient.MethodGet};
    }

    public static IHttpRequest CreateHeadRequest(Uri uri)
    {
      return new HttpRequest { Uri = uri, Method = HttpClient.MethodHead };
    }

    public static IHttpRequest CreatePostRequest(Uri uri, object postValues)
    {
      return new HttpRequest {Uri = uri, Method = HttpClient.MethodPost, PostValues = postValues};

    }

    #endregion
  }
}
