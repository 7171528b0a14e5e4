/*
 * Sends HTTP requests through HttpWebRequest and copies response bodies into streams, files, byte
 * arrays or strings. ProcessRequest adds conditional headers, raises Requesting, builds an
 * HttpWebRequest from the request plus client-wide settings (cookies, user agent, proxy, accept
 * headers, timeout), passes it to ProcessWebRequest, wraps the reply and raises Responded. Reading
 * a body goes through ProcessResponse: it raises Downloading, picks a decoding stream from the
 * Content-Encoding header, copies data in chunks while raising Progress, then closes the response
 * and raises Downloaded. Static helpers resolve text encodings from charset names, Content-Type
 * values and HTML meta tags.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Cyotek.Collections;
using BrotliSharpLib;
using Cyotek.IO.Compression;
using ICSharpCode.SharpZipLib.BZip2;

#endregion

namespace Cyotek.Net.Http
{
  public partial class HttpClient : IHttpClient
  {
    #region Class Fields

    /// <summary>
    /// Default size in bytes of the pooled buffer DownloadResponse rents for each read; the
    /// BufferSize property can replace it per instance.
    /// </summary>
    public const int DefaultBufferSize = 16384;

    /// <summary>
    /// Cap for the remaining-time estimate in DownloadResponse; any estimate of a day or more is
    /// reported as TimeSpan.Zero.
    /// </summary>
    private const int SecondsPerDay = 86400;

    /// <summary>
    /// Static, so every client instance shares the same map; keys compare case-insensitively and
    /// are checked in GetEncoding after the charset has been trimmed, replacing the name passed to
    /// Encoding.GetEncoding.
    /// </summary>
    private static readonly Dictionary<string, string> _encodingSubstitutions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Used as split separators, not trim characters: GetEncodingFromContentType splits a
    /// Content-Type value on ';', '=' and space so that the token after "charset" is the charset
    /// name.
    /// </summary>
    private static readonly char[] _valueTrimChars = { ';', '=', ' ' };

    #region Event Keys

    // ReSharper disable RedundantNameQualifier
    private static readonly object _downloadedKey = new Object();

    /// <summary>
    /// Each event key is a distinct object used only for its identity in the EventHandlerList, so
    /// the two events that share HttpResponseEventArgs (Downloaded and Responded) still get
    /// separate handler chains.
    /// </summary>
    private static readonly object _downloadingKey = new object();

    private static readonly object _progressKey = new Object();

    private static readonly object _responseKey = new object();

    private static readonly object _requestKey = new Object();
    // ReSharper restore RedundantNameQualifier

    #endregion

    private static readonly string[] _emptyStringArray = new string[0];

    #endregion

    #region Instance Fields

    /// <summary>
    /// Maps a single ContentEncoding value to a factory that wraps the raw response stream in a
    /// decompressing stream; GetDecodingStream looks values up here and RegisterDecodingCallback
    /// adds or replaces entries.
    /// </summary>
    private readonly Dictionary<ContentEncoding, Func<Stream, Stream>> _decodingCallbacks;

    private string _acceptContentTypes;

    private string _acceptLanguage;

    /// <summary>
    /// Cached reflection handle for a non-public WebHeaderCollection method, looked up on first use
    /// by AddWithoutValidate and reused for later headers.
    /// </summary>
    private MethodInfo _addWithoutValidateMethod;

    private bool _allowAutoRedirect;

    private bool _allowCookies;

    private int _bufferSize;

    /// <summary>
    /// Set only by the obsolete Cancel method and reset to false at the start of each
    /// ProcessResponse, so a Cancel call made before a download starts has no effect; the copy loop
    /// in DownloadResponse checks it after every chunk.
    /// </summary>
    private bool _cancelled;

    /// <summary>
    /// Null whenever AllowCookies is false; CreateHttpWebRequest passes it to each HttpWebRequest
    /// only while cookies are allowed, so cookies persist across requests made by this instance.
    /// </summary>
    private CookieContainer _cookieContainer;

    private ICredentials _credentials;

    private ContentEncoding _defaultContentEncoding;

    private Encoding _defaultEncoding;

    private string _defaultUserAgent;

    private bool _enableAutomaticDecompression;

    /// <summary>
    /// Created lazily by the Events property on the first handler add; remove accessors and the On*
    /// methods read the field directly so they never allocate a list just to find it empty.
    /// </summary>
    private EventHandlerList _events;

    private bool _ignoreUnknownContentEncoding;

    private bool _keepAlive;

    private Version _protocolVersion;

    private IProxySettings _proxy;

    /// <summary>
    /// Milliseconds, as HttpWebRequest.Timeout expects; used only when the request's own Timeout is
    /// not positive.
    /// </summary>
    private int _timeout;

    private string _userAgent;

    #endregion

    #region Constructors

    /// <summary>
    /// Sets defaults: cookies on with a fresh container, a 16 KB buffer, keep-alive, a 10-second
    /// timeout, automatic decompression, ContentEncoding.All as the default accepted coding,
    /// HTTP/1.1 and UTF-8.
    /// </summary>
    public HttpClient()
    {
      _allowCookies = true;

      _bufferSize = DefaultBufferSize;
      _keepAlive = true;
      _timeout = 10000;
      _enableAutomaticDecompression = true;
      _defaultContentEncoding = ContentEncoding.All;
      _cookieContainer = new CookieContainer();
      _protocolVersion = HttpVersion.Version11;
      _defaultEncoding = Encoding.UTF8;

      // The Deflate, GZip and Brotli streams are built with leaveOpen set to true, and the BZip2
      // stream has IsStreamOwner turned off, so disposing the decoder does not close the response
      // stream that ProcessResponse disposes itself.
      _decodingCallbacks = new Dictionary<ContentEncoding, Func<Stream, Stream>>
      {
        { ContentEncoding.Deflate, s => new DeflateStream(s, CompressionMode.Decompress, true) },
        { ContentEncoding.GZip, s => new GZipStream(s, CompressionMode.Decompress, true) },
        { ContentEncoding.BZip2, s => new BZip2InputStream(s) { IsStreamOwner = false } },
        { ContentEncoding.Compress, s => new LzwDecompressStream(s) },
        { ContentEncoding.Brotli, s => new BrotliStream(s, CompressionMode.Decompress, true) }
      };
    }

    #endregion

    #region Events

    [Category("Action")]
    public event EventHandler<HttpResponseEventArgs> Downloaded
    {
      // Goes through the Events property, so adding the first handler of any event creates the
      // shared EventHandlerList.
      add { this.Events.AddHandler(_downloadedKey, value); }
      // Reads the field rather than the Events property, so removing a handler before any was
      // added does nothing instead of creating an empty list.
      remove
      {
        EventHandlerList list = _events;

        if (list != null)
        {
          list.RemoveHandler(_downloadedKey, value);
        }
      }
    }

    [Category("Data")]
    public event EventHandler<DownloadingEventArgs> Downloading
    {
      add { this.Events.AddHandler(_downloadingKey, value); }
      remove
      {
        EventHandlerList list = _events;

        if (list != null)
        {
          list.RemoveHandler(_downloadingKey, value);
        }
      }
    }

    [Category("Data")]
    public event EventHandler<DownloadProgressEventArgs> Progress
    {
      add { Events.AddHandler(_progressKey, value); }
      remove
      {
        EventHandlerList list = _events;

        if (list != null)
        {
          list.RemoveHandler(_progressKey, value);
        }
      }
    }

    [Category("Data")]
    public event EventHandler<HttpRequestEventArgs> Requesting
    {
      add { this.Events.AddHandler(_requestKey, value); }
      remove
      {
        EventHandlerList list = _events;

        if (list != null)
        {
          list.RemoveHandler(_requestKey, value);
        }
      }
    }

    [Category("Data")]
    public event EventHandler<HttpResponseEventArgs> Responded
    {
      add { this.Events.AddHandler(_responseKey, value); }
      remove
      {
        EventHandlerList list = _events;

        if (list != null)
        {
          list.RemoveHandler(_responseKey, value);
        }
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Exposes the shared static substitution map for callers to fill; changes affect every
    /// instance and every later GetEncoding call.
    /// </summary>
    public static IDictionary<string, string> EncodingSubstitutions
    {
      get { return _encodingSubstitutions; }
    }

    public string AcceptContentTypes
    {
      get { return _acceptContentTypes; }
      set { _acceptContentTypes = value; }
    }

    public string AcceptLanguage
    {
      get { return _acceptLanguage; }
      set { _acceptLanguage = value; }
    }

    public bool AllowAutoRedirect
    {
      get { return _allowAutoRedirect; }
      set { _allowAutoRedirect = value; }
    }

    public bool AllowCookies
    {
      get { return _allowCookies; }
      // Switching on creates a new empty container, discarding any earlier one, and switching off
      // drops the container; assigning the current value leaves the container untouched.
      set
      {
        if (_allowCookies != value)
        {
          _allowCookies = value;

          _cookieContainer = value ? new CookieContainer() : null;
        }
      }
    }

    /// <summary>
    /// Passed to BufferPool.Rent for each download; zero or negative values are not checked here.
    /// </summary>
    public int BufferSize
    {
      get { return _bufferSize; }
      set { _bufferSize = value; }
    }

    /// <summary>
    /// Can be set independently of AllowCookies, but CreateHttpWebRequest ignores it while
    /// AllowCookies is false.
    /// </summary>
    public CookieContainer CookieContainer
    {
      get { return _cookieContainer; }
      set { _cookieContainer = value; }
    }

    public ICredentials Credentials
    {
      get { return _credentials; }
      set { _credentials = value; }
    }

    public ContentEncoding DefaultContentEncoding
    {
      get { return _defaultContentEncoding; }
      set { _defaultContentEncoding = value; }
    }

    public Encoding DefaultEncoding
    {
      get { return _defaultEncoding; }
      set { _defaultEncoding = value; }
    }

    /// <summary>
    /// Built once on first read by the virtual GetDefaultUserAgent and cached; later reads return
    /// the cached string even if an override would now produce a different one.
    /// </summary>
    public string DefaultUserAgent
    {
      get
      {
        string result;

        if ((result = _defaultUserAgent) == null)
        {
          _defaultUserAgent = result = GetDefaultUserAgent();
        }

        return result;
      }
    }

    public bool EnableAutomaticDecompression
    {
      get { return _enableAutomaticDecompression; }
      set { _enableAutomaticDecompression = value; }
    }

    /// <summary>
    /// When false, ProcessResponse throws NotSupportedException for a Content-Encoding header it
    /// cannot map; when true, such bodies are copied without decoding.
    /// </summary>
    public bool IgnoreUnknownContentEncoding
    {
      get { return _ignoreUnknownContentEncoding; }
      set { _ignoreUnknownContentEncoding = value; }
    }

    public bool KeepAlive
    {
      get { return _keepAlive; }
      set { _keepAlive = value; }
    }

    public Version ProtocolVersion
    {
      get { return _protocolVersion; }
      set { _protocolVersion = value; }
    }

    public IProxySettings Proxy
    {
      get { return _proxy; }
      set { _proxy = value; }
    }

    /// <summary>
    /// Client-wide fallback in milliseconds; a positive request Timeout takes precedence in
    /// CreateHttpWebRequest.
    /// </summary>
    public int Timeout
    {
      get { return _timeout; }
      set { _timeout = value; }
    }

    /// <summary>
    /// When null or empty, CreateHttpWebRequest uses DefaultUserAgent instead; a User-Agent entry
    /// in the request headers can still override either in SetHeaders.
    /// </summary>
    public string UserAgent
    {
      get { return _userAgent; }
      set { _userAgent = value; }
    }

    /// <summary>
    /// Lazily creates the list so that instances without subscribers never allocate one.
    /// </summary>
    protected EventHandlerList Events
    {
      get
      {
        EventHandlerList result;

        if ((result = _events) == null)
        {
          _events = result = new EventHandlerList();
        }

        return result;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Maps a single Content-Encoding token to the enum by comparing the whole string
    /// case-insensitively; null or empty gives None, "LZW" and "Compress" both give Compress, and
    /// anything matching no name gives Unknown, which ProcessResponse either rejects or copies
    /// undecoded.
    /// </summary>
    public static ContentEncoding GetContentEncoding(string contentEncoding)
    {
      ContentEncoding encoding;

      if (string.IsNullOrEmpty(contentEncoding))
      {
        encoding = ContentEncoding.None;
      }
      else if (string.Equals(contentEncoding, "None", StringComparison.OrdinalIgnoreCase))
      {
        encoding = ContentEncoding.None;
      }
      else if (string.Equals(contentEncoding, "Brotli", StringComparison.OrdinalIgnoreCase))
      {
        encoding = ContentEncoding.Brotli;
      }
      else if (string.Equals(contentEncoding, "BZip2", StringComparison.OrdinalIgnoreCase))
      {
        encoding = ContentEncoding.BZip2;
      }
      else if (string.Equals(contentEncoding, "Identity", StringComparison.OrdinalIgnoreCase))
      {
        encoding = ContentEncoding.Identity;
      }
      else if (string.Equals(contentEncoding, "Deflate", StringComparison.OrdinalIgnoreCase))
      {
        encoding = ContentEncoding.Deflate;
      }
      else if (string.Equals(contentEncoding, "GZip", StringComparison.OrdinalIgnoreCase))
      {
        encoding = ContentEncoding.GZip;
      }
      else if (string.Equals(contentEncoding, "Compress", StringComparison.OrdinalIgnoreCase))
      {
        encoding = ContentEncoding.Compress;
      }
      else if (string.Equals(contentEncoding, "LZW", StringComparison.OrdinalIgnoreCase))
      {
        encoding = ContentEncoding.Compress;
      }
      else if (string.Equals(contentEncoding, "*", StringComparison.OrdinalIgnoreCase))
      {
        // A wildcard is treated as Identity, so ProcessResponse copies such a body without
        // decoding.
        encoding = ContentEncoding.Identity;
      }
      else
      {
        encoding = ContentEncoding.Unknown;
      }

      return encoding;
    }

    /// <summary>
    /// Turns a flag combination into an Accept-Encoding list in a fixed order (identity, bzip2, br,
    /// gzip, deflate, compress) regardless of flag order; for example GZip | Deflate gives
    /// "gzip,deflate". None returns null, which SetAcceptEncodings replaces with "identity".
    /// </summary>
    public static string GetContentEncoding(ContentEncoding contentEncoding)
    {
      string result;

      if (contentEncoding != ContentEncoding.None)
      {
        StringBuilder sb;

        sb = StringBuilderPool.Rent(16);

        AppendEncoding((contentEncoding & ContentEncoding.Identity) != 0, "identity", sb);
        AppendEncoding((contentEncoding & ContentEncoding.BZip2) != 0, "bzip2", sb);
        AppendEncoding((contentEncoding & ContentEncoding.Brotli) != 0, "br", sb);
        AppendEncoding((contentEncoding & ContentEncoding.GZip) != 0, "gzip", sb);
        AppendEncoding((contentEncoding & ContentEncoding.Deflate) != 0, "deflate", sb);
        AppendEncoding((contentEncoding & ContentEncoding.Compress) != 0, "compress", sb);

        result = StringBuilderPool.ToStringAndRelease(sb);
      }
      else
      {
        result = null;
      }

      return result;
    }

    /// <summary>
    /// Resolves a charset name to an Encoding, returning null rather than throwing when the name
    /// cannot be resolved; only a null argument throws.
    /// </summary>
    public static Encoding GetEncoding(string charset)
    {
      Encoding result;

      if (charset == null)
      {
        throw new ArgumentNullException(nameof(charset));
      }

      int index;

      // Drops any parameters after the first ';', so "utf-8; q=1" is looked up as "utf-8".
      if ((index = charset.IndexOf(';')) != -1)
      {
        charset = charset.Substring(0, index);
      }

      // Strips surrounding whitespace and quotes; a value made only of those becomes empty and
      // ends as a null result below.
      charset = FixCharset(charset);

      // The && binds tighter than ||, so a hyphen is inserted at index 3 when the fourth character
      // is a digit; for example "x-u16" becomes "x-u-16".
      if (charset.StartsWith("x-", StringComparison.InvariantCultureIgnoreCase))
      {
        if (charset.Length > 3 && Char.IsDigit(charset[3]) || charset.IndexOf('-') == -1)
        {
          charset = charset.Insert(3, "-");
        }
      }

      if (!string.IsNullOrEmpty(charset))
      {
        string substitution;

        // A registered substitution replaces the name before the platform lookup, letting callers
        // map names Encoding.GetEncoding does not accept.
        if (_encodingSubstitutions.TryGetValue(charset, out substitution))
        {
          charset = substitution;
        }

        try
        {
          result = Encoding.GetEncoding(charset);
        }
        catch (ArgumentException)
        {
          // Encoding.GetEncoding throws ArgumentException for an unknown name; this path tries to
          // read a numeric code page out of the name instead.
          int codePage;

          codePage = ParseCodePageFromInvalidCode(charset);

          // ParseCodePageFromInvalidCode returns -1 or 0 when no number can be read, so only a
          // positive value is tried as a code page; any failure of that lookup also gives null.
          if (codePage > 0)
          {
            try
            {
              result = Encoding.GetEncoding(codePage);
            }
            catch
            {
              result = null;
            }
          }
          else
          {
            result = null;
          }
        }
      }
      else
      {
        result = null;
      }

      return result;
    }

    /// <summary>
    /// Wraps the bytes in a MemoryStream and scans them for a meta charset declaration; a null
    /// array throws from the MemoryStream constructor.
    /// </summary>
    public static Encoding GetEncodingFromContent(byte[] data)
    {
      using (MemoryStream stream = new MemoryStream(data))
      {
        return GetEncodingFromContent(stream);
      }
    }

    /// <summary>
    /// Looks for the first HTML meta element that declares a charset and returns its encoding, or
    /// null when none is found or the declared name cannot be resolved.
    /// </summary>
    public static Encoding GetEncodingFromContent(Stream data)
    {
      Encoding result;

      string metadata;

      // The text is read as ASCII, which is enough to find markup and attribute names whatever the
      // real encoding.
      metadata = StreamTextReader.ReadTextSection(Encoding.ASCII, data);

      Encoding encoding;

      encoding = null;

      if (!string.IsNullOrEmpty(metadata))
      {
        int position;

        // find the start of the first meta element
        position = 0;

        do
        {
          int startIndex;

          // Searches case-insensitively from the current position, so "<META" also matches.
          startIndex = metadata.IndexOf("<meta", position, StringComparison.OrdinalIgnoreCase);

          if (startIndex != -1)
          {
            int closePosition;

            closePosition = metadata.IndexOf('>', startIndex);

            if (closePosition != -1)
            {
              string tag;
              IDictionary<string, string> attributes;

              // The tag runs from "<meta" to the first '>' after it, inclusive, and is handed
              // whole to the attribute parser.
              tag = metadata.Substring(startIndex, closePosition - startIndex + 1);
              attributes = AttributeParser.ParseAttributes(tag);

              string value;

              // An http-equiv Content-Type element ends the search even without a content
              // attribute, in which case the result stays null; with one, the charset comes from
              // the Content-Type value, falling back to UTF-8 when it names none.
              if (attributes.TryGetValue("http-equiv", out value) && string.Equals(value, "Content-Type", StringComparison.OrdinalIgnoreCase))
              {
                string contentType;

                if (attributes.TryGetValue("content", out contentType))
                {
                  encoding = GetEncodingFromContentType(contentType);
                }

                break;
              }

              // Handles the short form, a meta element carrying a charset attribute; it also ends
              // the search, even if GetEncoding returns null.
              if (attributes.TryGetValue("charset", out value))
              {
                encoding = GetEncoding(value);
                break;
              }

              // Meta elements without a charset move the search past their closing '>' to the next
              // "<meta".
              position = closePosition;
            }
            else
            {
              // With no closing '>' the search restarts one character later; each later match also
              // lacks a '>', so the loop ends once no further "<meta" is found.
              position = startIndex + 1;
            }
          }
          else
          {
            position = -1;
          }
        } while (position != -1);
      }

      result = encoding;

      return result;
    }

    /// <summary>
    /// Uses UTF-8 as the fallback when the Content-Type names no charset.
    /// </summary>
    public static Encoding GetEncodingFromContentType(string contentType)
    {
      return GetEncodingFromContentType(contentType, Encoding.UTF8);
    }

    /// <summary>
    /// Splits the value on ';', '=' and spaces and takes the first non-empty token after "charset";
    /// "text/html; charset=utf-8" splits into "text/html", "", "charset" and "utf-8", so "utf-8" is
    /// resolved. A missing charset returns the fallback, but an unresolvable name returns null from
    /// GetEncoding.
    /// </summary>
    public static Encoding GetEncodingFromContentType(string contentType, Encoding fallback)
    {
      Encoding result;

      result = fallback;

      if (!string.IsNullOrEmpty(contentType))
      {
        string[] atoms;
        bool foundCharset;
        int index;

        atoms = contentType.Split(_valueTrimChars);
        foundCharset = false;
        index = 0;

        do
        {
          string atom;

          atom = atoms[index];

          if (string.Equals(atom, "charset", StringComparison.OrdinalIgnoreCase))
          {
            foundCharset = true;
          }
          else if (foundCharset)
          {
            // If the token right after "charset" is empty, as in "charset= utf-8" where the space
            // produces an empty token, the loop stops and the fallback is kept.
            if (!string.IsNullOrEmpty(atom))
            {
              result = GetEncoding(atom);
            }

            break;
          }

          index++;
        } while (index < atoms.Length);
      }

      return result;
    }

    public static string GetStatusDesription(HttpStatusCode statusCode)
    {
      return GetStatusDesription((int)statusCode);
    }

    /// <summary>
    /// Uses the StatusDescriptions lookup and, when it yields null for a code such as N, returns
    /// "HTTP Status N." instead.
    /// </summary>
    public static string GetStatusDesription(int statusCode)
    {
      string description;

      description = StatusDescriptions.GetStatusDescription(statusCode);

      if (description == null)
      {
        description = "HTTP Status " + statusCode + ".";
      }

      return description;
    }

    /// <summary>
    /// Each of these status checks casts the code to int and tests an inclusive range: 100–199
    /// informational, 200–299 success, 300–399 redirect, 400–499 client error, 500–599 server
    /// error.
    /// </summary>
    public static bool IsClientErrorResponse(HttpStatusCode httpStatusCode)
    {
      return (int)httpStatusCode >= 400 && (int)httpStatusCode <= 499;
    }

    public static bool IsClientErrorResponse(IHttpResponse response)
    {
      return IsClientErrorResponse(response.StatusCode);
    }

    public static bool IsInformationalResponse(HttpStatusCode httpStatusCode)
    {
      return (int)httpStatusCode >= 100 && (int)httpStatusCode <= 199;
    }

    public static bool IsInformationalResponse(IHttpResponse response)
    {
      return IsInformationalResponse(response.StatusCode);
    }

    public static bool IsInvalidResponse(IHttpResponse response)
    {
      return IsInvalidResponse(response.StatusCode);
    }

    public static bool IsInvalidResponse(HttpStatusCode httpStatusCode)
    {
      // Anything outside 100–599, including zero or negative values, counts as invalid; the
      // overloads taking IHttpResponse read StatusCode without a null check.
      return (int)httpStatusCode < 100 || (int)httpStatusCode > 599;
    }

    public static bool IsRedirectResponse(HttpStatusCode httpStatusCode)
    {
      return (int)httpStatusCode >= 300 && (int)httpStatusCode <= 399;
    }

    public static bool IsRedirectResponse(IHttpResponse response)
    {
      return IsRedirectResponse(response.StatusCode);
    }

    public static bool IsServerErrorResponse(HttpStatusCode httpStatusCode)
    {
      return (int)httpStatusCode >= 500 && (int)httpStatusCode <= 599;
    }

    public static bool IsServerErrorResponse(IHttpResponse response)
    {
      return IsServerErrorResponse(response.StatusCode);
    }

    public static bool IsSucessResponse(HttpStatusCode httpStatusCode)
    {
      return (int)httpStatusCode >= 200 && (int)httpStatusCode <= 299;
    }

    public static bool IsSucessResponse(IHttpResponse response)
    {
      return IsSucessResponse(response.StatusCode);
    }

    /// <summary>
    /// Sets the flag polled by DownloadResponse; it only stops a download already in progress
    /// because ProcessResponse resets the flag when each download starts.
    /// </summary>
    [Obsolete("This API will be removed. Consider using Cancel property of appropriate EventArgs instance, or methods accepting a CancellationToken.")]
    public void Cancel()
    {
      _cancelled = true;
    }

    /// <summary>
    /// Copies only keep-alive and redirect settings into the request; cookies, user agent,
    /// credentials, proxy, accept headers and timeout are read from the client later in
    /// CreateHttpWebRequest, so changes made between creating and sending a request still apply.
    /// </summary>
    public IHttpRequest CreateRequest(Uri uri, string method)
    {
      if (uri == null)
      {
        throw new ArgumentNullException(nameof(uri));
      }

      if (string.IsNullOrEmpty(method))
      {
        throw new ArgumentNullException(nameof(method));
      }

      return new HttpRequest
      {
        Uri = uri,
        Method = method,
        KeepAlive = _keepAlive,
        AllowAutoRedirect = _allowAutoRedirect
      };
    }

    public IHttpResponse Download(string url, Stream stream)
    {
      return Download(new Uri(url), stream, _defaultEncoding, _defaultContentEncoding, 0);
    }

    public IHttpResponse Download(Uri uri, Stream stream)
    {
      return Download(uri, stream, _defaultEncoding, _defaultContentEncoding, 0);
    }

    public IHttpResponse Download(Uri uri, Stream stream, CancellationToken cancellationToken)
    {
      return Download(uri, stream, _defaultEncoding, _defaultContentEncoding, 0, cancellationToken);
    }

    public IHttpResponse Download(Uri uri, Stream stream, ContentEncoding contentEncoding)
    {
      return Download(uri, stream, _defaultEncoding, contentEncoding, 0);
    }

    public IHttpResponse Download(Uri uri, Stream stream, Encoding encoding)
    {
      return Download(uri, stream, encoding, _defaultContentEncoding, 0);
    }

    public IHttpResponse Download(Uri uri, Stream stream, Encoding encoding, ContentEncoding contentEncoding)
    {
      return Download(uri, stream, encoding, contentEncoding, 0);
    }

    public IHttpResponse Download(Uri uri, Stream stream, ContentEncoding contentEncoding, long expectedTotalBytesToReceive)
    {
      return Download(uri, stream, _defaultEncoding, contentEncoding, expectedTotalBytesToReceive);
    }

    public IHttpResponse Download(Uri uri, Stream stream, Encoding encoding, long expectedTotalBytesToReceive)
    {
      return Download(uri, stream, encoding, _defaultContentEncoding, expectedTotalBytesToReceive);
    }

    public IHttpResponse Download(Uri uri, Stream stream, Encoding encoding, ContentEncoding contentEncoding, long expectedTotalBytesToReceive)
    {
      return Download(uri, stream, encoding, contentEncoding, expectedTotalBytesToReceive, CancellationToken.None);
    }

    /// <summary>
    /// Sends a GET for the URI and then copies the body into the caller's stream; the returned
    /// response has already been closed by ProcessResponse unless a Downloading handler cancelled.
    /// </summary>
    public IHttpResponse Download(Uri uri, Stream stream, Encoding encoding, ContentEncoding contentEncoding, long expectedTotalBytesToReceive, CancellationToken cancellationToken)
    {
      IHttpResponse response;

      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      // The request is sent and its headers received before the stream is touched, so a failure to
      // connect surfaces here before any data is written.
      response = Get(uri, encoding, contentEncoding);

      DownloadData(response, stream, expectedTotalBytesToReceive, cancellationToken);

      return response;
    }

    public IHttpResponse Download(Uri uri, Stream stream, long expectedTotalBytesToReceive)
    {
      return Download(uri, stream, _defaultEncoding, _defaultContentEncoding, expectedTotalBytesToReceive);
    }

    public void DownloadData(IHttpResponse response, Stream outputStream)
    {
      DownloadData(response, outputStream, 0, CancellationToken.None);
    }

    public void DownloadData(IHttpResponse response, Stream outputStream, long expectedTotalBytesToReceive)
    {
      DownloadData(response, outputStream, expectedTotalBytesToReceive, CancellationToken.None);
    }

    public void DownloadData(IHttpResponse response, Stream outputStream, long expectedTotalBytesToReceive, CancellationToken cancellationToken)
    {
      ProcessResponse(response, outputStream, expectedTotalBytesToReceive, cancellationToken);
    }

    public IHttpResponse DownloadFile(string url, string fileName)
    {
      return DownloadFile(new Uri(url), fileName, _defaultEncoding, _defaultContentEncoding, 0);
    }

    public IHttpResponse DownloadFile(Uri uri, string fileName)
    {
      return DownloadFile(uri, fileName, _defaultEncoding, _defaultContentEncoding, 0);
    }

    public IHttpResponse DownloadFile(Uri uri, string fileName, ContentEncoding contentEncoding)
    {
      return DownloadFile(uri, fileName, _defaultEncoding, contentEncoding, 0);
    }

    public IHttpResponse DownloadFile(Uri uri, string fileName, Encoding encoding)
    {
      return DownloadFile(uri, fileName, encoding, _defaultContentEncoding, 0);
    }

    public IHttpResponse DownloadFile(Uri uri, string fileName, Encoding encoding, ContentEncoding contentEncoding)
    {
      return DownloadFile(uri, fileName, encoding, contentEncoding, 0);
    }

    public IHttpResponse DownloadFile(Uri uri, string fileName, ContentEncoding contentEncoding, long expectedTotalBytesToReceive)
    {
      return DownloadFile(uri, fileName, _defaultEncoding, contentEncoding, expectedTotalBytesToReceive);
    }

    public IHttpResponse DownloadFile(Uri uri, string fileName, Encoding encoding, long expectedTotalBytesToReceive)
    {
      return DownloadFile(uri, fileName, encoding, _defaultContentEncoding, expectedTotalBytesToReceive);
    }

    public IHttpResponse DownloadFile(Uri uri, string fileName, Encoding encoding, ContentEncoding contentEncoding, long expectedTotalBytesToReceive)
    {
      return DownloadFile(uri, fileName, encoding, contentEncoding, expectedTotalBytesToReceive, CancellationToken.None);
    }

    public IHttpResponse DownloadFile(Uri uri, string fileName, Encoding encoding, ContentEncoding contentEncoding, long expectedTotalBytesToReceive, CancellationToken cancellationToken)
    {
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      // File.Create creates or overwrites the file before the request is sent, so a failed request
      // or a cancelled Downloading event leaves an empty file behind.
      using (Stream stream = File.Create(fileName))
      {
        return Download(uri, stream, encoding, contentEncoding, expectedTotalBytesToReceive, cancellationToken);
      }
    }

    public IHttpResponse DownloadFile(Uri uri, string fileName, long expectedTotalBytesToReceive)
    {
      return DownloadFile(uri, fileName, _defaultEncoding, _defaultContentEncoding, expectedTotalBytesToReceive);
    }

    /// <summary>
    /// These overloads pass ContentEncoding.None, so the request advertises only "identity" in
    /// Accept-Encoding.
    /// </summary>
    public string DownloadString(Uri uri)
    {
      return DownloadString(uri, null, ContentEncoding.None);
    }

    public string DownloadString(Uri uri, Encoding encoding)
    {
      return DownloadString(uri, encoding, ContentEncoding.None);
    }

    public string DownloadString(Uri uri, ContentEncoding contentEncoding)
    {
      return DownloadString(uri, null, contentEncoding);
    }

    /// <summary>
    /// A null encoding becomes UTF-8 in the private CreateRequest, which also fixes the
    /// Accept-Charset header; the charset used to decode the text is chosen separately in
    /// GetResponseString.
    /// </summary>
    public string DownloadString(Uri uri, Encoding encoding, ContentEncoding contentEncoding)
    {
      IHttpResponse response;
      IHttpRequest request;

      request = CreateRequest(uri, "GET", encoding, contentEncoding);

      response = ProcessRequest(request);

      string result;

      result = GetResponseString(response);

      // GetResponseString has already closed the response; this closes it again.
      response.Close();

      return result;
    }

    /// <summary>
    /// The method is compared ordinally, so "get" in lower case is rejected like any other verb.
    /// </summary>
    public IHttpResponse Get(IHttpRequest request)
    {
      if (request.Method != "GET")
      {
        throw new ArgumentException("Request method must be set to GET.", nameof(request));
      }

      return ProcessRequest(request);
    }

    public IHttpResponse Get(Uri uri, Encoding encoding, ContentEncoding contentEncoding, DateTime? modifiedSince, string eTag)
    {
      IHttpRequest request;

      request = CreateRequest(uri, "GET", encoding, contentEncoding);

      // CreateRequest has already set this value; the conditional headers below are turned into
      // If-Modified-Since and If-None-Match by ProcessRequest.
      request.ContentEncoding = contentEncoding;

      if (modifiedSince.HasValue)
      {
        request.IfModifiedSince = modifiedSince.Value;
      }

      // A null ETag is assigned as is; SetIfNoneMatch skips empty values, so no If-None-Match
      // header is sent for it.
      request.ETag = eTag;

      return Get(request);
    }

    public IHttpResponse Get(Uri uri, Encoding encoding, ContentEncoding contentEncoding)
    {
      return Get(uri, encoding, contentEncoding, null, null);
    }

    public IHttpResponse Get(Uri uri, Encoding encoding)
    {
      return Get(uri, encoding, _defaultContentEncoding, null, null);
    }

    public IHttpResponse Get(Uri uri, ContentEncoding contentEncoding)
    {
      return Get(uri, _defaultEncoding, contentEncoding, null, null);
    }

    public IHttpResponse Get(Uri uri, Encoding encoding, DateTime? modifiedSince, string eTag)
    {
      return Get(uri, encoding, _defaultContentEncoding, modifiedSince, eTag);
    }

    public IHttpResponse Get(Uri uri, ContentEncoding contentEncoding, DateTime? modifiedSince, string eTag)
    {
      return Get(uri, _defaultEncoding, contentEncoding, modifiedSince, eTag);
    }

    public IHttpResponse Get(Uri uri, DateTime? modifiedSince, string eTag)
    {
      return Get(uri, _defaultEncoding, _defaultContentEncoding, modifiedSince, eTag);
    }

    public IHttpResponse Get(Uri uri)
    {
      return Get(uri, _defaultEncoding, _defaultContentEncoding, null, null);
    }

    public IHttpResponse Get(string url)
    {
      if (string.IsNullOrEmpty(url))
      {
        throw new ArgumentNullException(nameof(url));
      }

      return Get(new Uri(url), _defaultEncoding, _defaultContentEncoding, null, null);
    }

    /// <summary>
    /// Copies the whole body into memory through the same path as other downloads, including
    /// decompression, events and closing the response.
    /// </summary>
    public byte[] GetResponseData(IHttpResponse response)
    {
      using (MemoryStream ms = new MemoryStream())
      {
        ProcessResponse(response, ms, 0, CancellationToken.None);

        return ms.ToArray();
      }
    }

    /// <summary>
    /// Buffers the decoded body, then picks the text encoding in this order: a meta charset found
    /// in the content, the response's own Encoding, the client's DefaultEncoding, and finally
    /// UTF-8.
    /// </summary>
    public string GetResponseString(IHttpResponse response)
    {
      string result = null;

      if (response != null)
      {
        using (MemoryStream stream = new MemoryStream())
        {
          ProcessResponse(response, stream, 0, CancellationToken.None);

          Encoding encoding;

          // A meta declaration in the body wins over the HTTP headers because it is checked first.
          encoding = GetEncodingFromContent(stream);

          if (encoding == null)
          {
            encoding = response.Encoding;

            if (encoding == null)
            {
              encoding = _defaultEncoding;

              if (encoding == null)
              {
                encoding = Encoding.UTF8;
              }
            }
          }

          // ToArray copies the whole buffer regardless of the stream position left by the meta
          // scan.
          result = encoding.GetString(stream.ToArray());
        }

        response.Close();
      }

      return result;
    }

    public IHttpResponse Head(Uri uri)
    {
      return Head(uri, null, null);
    }

    public IHttpResponse Head(string url)
    {
      if (string.IsNullOrEmpty(url))
      {
        throw new ArgumentNullException(nameof(url));
      }

      return Head(new Uri(url), null, null);
    }

    public IHttpResponse Head(Uri uri, DateTime? modifiedSince, string eTag)
    {
      IHttpRequest request;

      // HEAD requests are built without the charset and content-encoding handling the GET helpers
      // add, so the request keeps whatever Encoding and ContentEncoding HttpRequest starts with.
      request = CreateRequest(uri, "HEAD");

      if (modifiedSince.HasValue)
      {
        request.IfModifiedSince = modifiedSince.Value;
      }

      request.ETag = eTag;

      return Head(request);
    }

    public IHttpResponse Head(IHttpRequest request)
    {
      if (request.Method != "HEAD")
      {
        throw new ArgumentException("Request method must be set to HEAD.", nameof(request));
      }

      return ProcessRequest(request);
    }

    public IHttpResponse Post(Uri uri)
    {
      return Post(uri, null);
    }

    public IHttpResponse Post(Uri uri, object values)
    {
      return Post(uri, values, _defaultEncoding);
    }

    public IHttpResponse Post(Uri uri, object values, Encoding encoding)
    {
      IHttpRequest request;

      // Uses the client's default content encoding for Accept-Encoding; the values object is
      // form-encoded later by SetPostData.
      request = CreateRequest(uri, "POST", encoding, _defaultContentEncoding);

      request.PostValues = values;

      return Post(request);
    }

    public IHttpResponse Post(IHttpRequest request)
    {
      if (request == null)
      {
        throw new ArgumentNullException(nameof(request));
      }

      if (request.Method != "POST")
      {
        throw new ArgumentException("Request method must be set to POST.", nameof(request));
      }

      return ProcessRequest(request);
    }

    /// <summary>
    /// Runs the full send sequence for one request and returns a response wrapper; it does not read
    /// the body, which is left for DownloadData and the other read helpers.
    /// </summary>
    public virtual IHttpResponse ProcessRequest(IHttpRequest request)
    {
      if (request == null)
      {
        throw new ArgumentNullException(nameof(request));
      }

      Trace.WriteLine(string.Format("ProcessRequest {0} {1}", request.Method, request.Uri));

      HttpResponse result;
      HttpWebResponse wr;

      HttpWebRequest wreq;

      // The conditional headers are added to the request object before Requesting is raised, so
      // handlers see them and they reach the HttpWebRequest through SetHeaders.
      SetIfModifiedSince(request);
      SetIfNoneMatch(request);

      OnRequesting(new HttpRequestEventArgs(request));

      // Building the HttpWebRequest may already send the body, because SetRequestData opens the
      // request stream.
      wreq = CreateHttpWebRequest(request);

      // Reloads the request headers from what the HttpWebRequest actually holds, so the request
      // object reflects headers set through properties such as UserAgent and Accept.
      request.Headers.LoadFrom(wreq.Headers);

      wr = null;

      // If ProcessWebRequest throws, the finally block still refreshes and freezes the headers but
      // the exception propagates, so Responded is not raised and nothing is returned.
      try
      {
        wr = ProcessWebRequest(request, wreq);
      }
      finally
      {
        request.Headers.LoadFrom(wreq.Headers);

        // After this the request's headers cannot be changed, so Responded handlers see the final
        // set as sent.
        request.Headers.MakeReadOnly();

        if (wr != null)
        {
          result = HttpResponse.FromWebResponse(wr);

          result.SetOriginalRequest(request);
        }
        else
        {
          // A null web response without an exception is turned into a response with status
          // BadRequest built from the request.
          result = new HttpResponse(request, HttpStatusCode.BadRequest);
        }
      }

      OnResponded(new HttpResponseEventArgs(result));

      return result;
    }

    /// <summary>
    /// Adds or replaces the factory for one ContentEncoding value on this instance only;
    /// GetContentEncoding produces single values, so entries for combined flags are never looked up
    /// by ProcessResponse.
    /// </summary>
    public void RegisterDecodingCallback(ContentEncoding encoding, Func<Stream, Stream> callback)
    {
      _decodingCallbacks[encoding] = callback;
    }

    /// <summary>
    /// Builds the HttpWebRequest from the request and client settings; the order matters because
    /// header-setting steps run before the body is written, as HttpWebRequest does not allow header
    /// changes once GetRequestStream has been called.
    /// </summary>
    protected virtual HttpWebRequest CreateHttpWebRequest(IHttpRequest request)
    {
      HttpWebRequest wr;

      wr = (HttpWebRequest)WebRequest.Create(request.Uri);

      wr.AllowAutoRedirect = request.AllowAutoRedirect;

      // Cookies are shared through the client's container, so responses to one request can set
      // cookies sent with the next.
      wr.CookieContainer = _allowCookies ? _cookieContainer : null;

      wr.UserAgent = string.IsNullOrEmpty(_userAgent) ? this.DefaultUserAgent : _userAgent;

      wr.Credentials = _credentials;
      wr.Method = request.Method;
      wr.KeepAlive = request.KeepAlive;

      // Uses the request's protocol version if set, otherwise HTTP/1.1.
      if (request.ProtocolVersion != null)
      {
        wr.ProtocolVersion = request.ProtocolVersion;
      }
      else
      {
        wr.ProtocolVersion = HttpVersion.Version11;
      }

      SetAcceptContentTypes(wr, _acceptContentTypes);
      SetAcceptLanguages(wr, _acceptLanguage);
      // Accept-Encoding comes from the request's ContentEncoding flags, while the decision to
      // decompress is made later from the response header.
      SetAcceptEncodings(wr, request.ContentEncoding);
      SetAcceptCharsets(wr, request.Encoding);
      SetProxy(wr, _proxy);
      // Custom headers come after the accept headers, and SetHeaders skips any name already
      // present, so an Accept-Charset or Accept-Encoding header set above is not overwritten by a
      // same-named custom header with matching case.
      SetHeaders(wr, request.Headers);
      // Form values, when present, are encoded and written here through SetRequestData, which
      // opens and writes the request stream.
      SetPostData(wr, request);
      SetContentType(wr, request.ContentType);
      SetRequestData(wr, request.RequestBuffer);
      // This overload only forces ContentLength to zero when there is neither a body buffer nor
      // any post values, so an empty request still states its length.
      SetPostData(wr, request.PostValues, request.RequestBuffer);

      // A positive request timeout wins over the client's; if both are zero or negative the
      // HttpWebRequest keeps its own default.
      if (request.Timeout > 0)
      {
        wr.Timeout = request.Timeout;
      }
      else if (_timeout > 0)
      {
        wr.Timeout = _timeout;
      }

      return wr;
    }

    /// <summary>
    /// Decompresses compressed content.
    /// </summary>
    protected virtual void DecompressFile(IHttpResponse response, ContentEncoding contentEncoding, Stream inputStream, Stream outputStream, long expectedTotalBytesToReceive, CancellationToken cancellationToken)
    {
      // A using statement on a null resource does not throw, so an unregistered coding reaches the
      // explicit check inside.
      using (Stream ds = GetDecodingStream(inputStream, contentEncoding))
      {
        if (ds == null)
        {
          throw new ArgumentOutOfRangeException(string.Format("Decompression type '{0}' is not supported.", contentEncoding));
        }

        DownloadResponse(response, ds, outputStream, expectedTotalBytesToReceive, cancellationToken);
      }
    }

    /// <summary>
    /// Reads data from the specified response into the specified stream, reporting progress at regular intervals.
    /// </summary>
    protected virtual void DownloadResponse(IHttpResponse response, Stream inputStream, Stream outputStream, long totalBytesToReceive, CancellationToken cancellationToken)
    {
      if (response == null)
      {
        throw new ArgumentNullException(nameof(response));
      }

      if (inputStream == null)
      {
        throw new ArgumentNullException(nameof(inputStream));
      }

      if (outputStream == null)
      {
        throw new ArgumentNullException(nameof(outputStream));
      }

      int count;
      int bytesRead;
      Stopwatch sw;
      byte[] buffer;

      // The rented buffer is returned after the loop ends normally; its length, not BufferSize,
      // sets the chunk size.
      buffer = BufferPool.Rent(_bufferSize);
      sw = Stopwatch.StartNew();
      bytesRead = 0;

      // A caller-supplied total of zero means unknown, so the length is taken from a seekable
      // stream or from the response's ContentLength.
      if (totalBytesToReceive == 0)
      {
        totalBytesToReceive = inputStream.CanSeek ? inputStream.Length : response.ContentLength;
      }

      DownloadProgressEventArgs args;

      args = new DownloadProgressEventArgs
      {
        Uri = response.Uri,
        TotalBytesToReceive = totalBytesToReceive
      };

      // The loop stops at end of stream, or after any chunk once Cancel was called, the token was
      // cancelled, or a Progress handler set Cancel on the shared event args.
      do
      {
        count = inputStream.Read(buffer, 0, buffer.Length);

        if (count > 0)
        {
          outputStream.Write(buffer, 0, count);

          bytesRead += count;

          // Any total below the bytes read so far, including zero or negative, is raised to the
          // bytes read, which keeps the percentage at most 100 and avoids dividing by zero.
          if (totalBytesToReceive < bytesRead)
          {
            totalBytesToReceive = bytesRead;
            args.TotalBytesToReceive = bytesRead;
          }

          long bytesRemaining;
          double speed;
          TimeSpan elapsed;
          TimeSpan estimatedTime;

          // Worked example: 32768 bytes read after 500 ms gives 65536 bytes per second; with a
          // total of 131072 bytes, 98304 remain, the estimate is 1.5 seconds and progress is 25.
          bytesRemaining = totalBytesToReceive - bytesRead;
          // Speed is bytes per second; before the first millisecond it reports zero.
          speed = sw.ElapsedMilliseconds > 0 ? bytesRead * 1000D / sw.ElapsedMilliseconds : 0;
          elapsed = sw.Elapsed;
          if (speed > 0D)
          {
            double estimatedSecondsLeft;

            estimatedSecondsLeft = (double)bytesRemaining / speed;
            // Estimates of a day or more are reported as zero rather than a very long TimeSpan.
            estimatedTime = estimatedSecondsLeft < SecondsPerDay ? TimeSpan.FromSeconds(estimatedSecondsLeft) : TimeSpan.Zero;
          }
          else
          {
            estimatedTime = TimeSpan.Zero;
          }

          int progress;
          // Truncated toward zero, so 99.9 percent reports as 99; it reaches 100 only when bytes
          // read equal the total.
          progress = (int)((((double)bytesRead / (double)totalBytesToReceive) * 100D));

          args.Speed = speed;
          args.ProgressPercentage = progress;
          args.EstimatedTimeLeft = estimatedTime;
          args.BytesReceived = bytesRead;
          args.ElapsedTime = elapsed;

          // The same args instance is reused for every chunk of one download, so a handler holding
          // a reference sees later values overwrite earlier ones.
          OnProgress(args);
        }
      } while (count > 0 && !_cancelled && !cancellationToken.IsCancellationRequested && !args.Cancel);

      sw.Stop();

      BufferPool.Return(buffer);
    }

    /// <summary>
    /// Returns null when no factory is registered for the coding; DecompressFile turns that into an
    /// exception.
    /// </summary>
    protected virtual Stream GetDecodingStream(Stream inputStream, ContentEncoding contentEncoding)
    {
      Stream result;
      Func<Stream, Stream> callback;

      if (_decodingCallbacks.TryGetValue(contentEncoding, out callback))
      {
        result = callback(inputStream);
      }
      else
      {
        result = null;
      }

      return result;
    }

    /// <summary>
    /// Builds "Product/Version " from the entry assembly's product and file version attributes when
    /// both exist, then appends this library's fixed client name, a slash and its own assembly file
    /// version.
    /// </summary>
    protected virtual string GetDefaultUserAgent()
    {
      StringBuilder sb;
      Assembly executing;
      AssemblyFileVersionAttribute versionAttribute;

      sb = StringBuilderPool.Rent(16);

      // The entry assembly can be null, for example when the code is hosted from unmanaged code,
      // in which case only the library part is written.
      executing = Assembly.GetEntryAssembly();

      if (executing != null)
      {
        AssemblyProductAttribute productAttribute;

        productAttribute = (AssemblyProductAttribute)Attribute.GetCustomAttribute(executing, typeof(AssemblyProductAttribute), false);
        versionAttribute = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(executing, typeof(AssemblyFileVersionAttribute), false);

        if (productAttribute != null && versionAttribute != null)
        {
          sb.Append(productAttribute.Product);
          sb.Append('/');
          sb.Append(versionAttribute.Version);
          sb.Append(' ');
        }
      }

      versionAttribute = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(typeof(HttpClient).Assembly, typeof(AssemblyFileVersionAttribute), false);

      sb.Append("Cyotek.Net.Http.HttpClient");
      sb.Append('/');
      sb.Append(versionAttribute.Version);

      return StringBuilderPool.ToStringAndRelease(sb);
    }

    protected virtual void OnDownloaded(HttpResponseEventArgs e)
    {
      // Each raiser checks the field rather than the Events property, so raising an event with no
      // subscribers never creates the list.
      if (_events != null)
      {
        EventHandler<HttpResponseEventArgs> handler;

        handler = (EventHandler<HttpResponseEventArgs>)_events[_downloadedKey];

        handler?.Invoke(this, e);
      }
    }

    protected virtual void OnDownloading(DownloadingEventArgs e)
    {
      if (_events != null)
      {
        EventHandler<DownloadingEventArgs> handler;

        handler = (EventHandler<DownloadingEventArgs>)_events[_downloadingKey];

        handler?.Invoke(this, e);
      }
    }

    protected virtual void OnProgress(DownloadProgressEventArgs e)
    {
      if (_events != null)
      {
        EventHandler<DownloadProgressEventArgs> handler;

        handler = (EventHandler<DownloadProgressEventArgs>)_events[_progressKey];

        handler?.Invoke(this, e);
      }
    }

    protected virtual void OnRequesting(HttpRequestEventArgs e)
    {
      if (_events != null)
      {
        EventHandler<HttpRequestEventArgs> handler;

        handler = (EventHandler<HttpRequestEventArgs>)_events[_requestKey];

        handler?.Invoke(this, e);
      }
    }

    protected virtual void OnResponded(HttpResponseEventArgs e)
    {
      if (_events != null)
      {
        EventHandler<HttpResponseEventArgs> handler;

        handler = (EventHandler<HttpResponseEventArgs>)_events[_responseKey];

        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Writes a comma before every token except the first, so the list has no leading or trailing
    /// separator and no spaces.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static void AppendEncoding(bool condition, string encoding, StringBuilder sb)
    {
      if (condition)
      {
        if (sb.Length != 0)
        {
          sb.Append(',');
        }

        sb.Append(encoding);
      }
    }

    /// <summary>
    /// Encodes one form key or value: null or empty becomes an empty string and spaces become '+',
    /// so "a b&amp;c" becomes "a+b%26c".
    /// </summary>
    private static string EscapeFormValue(string value)
    {
      if (string.IsNullOrEmpty(value))
      {
        return string.Empty;
      }
      else
      {
        return Uri.EscapeDataString(value).Replace("%20", "+");
      }
    }

    /// <summary>
    /// Trims whitespace, single quotes and double quotes from both ends; for example a charset
    /// written as "'utf-8' " in quotes becomes utf-8. When nothing is trimmed the same string
    /// instance is returned.
    /// </summary>
    private static string FixCharset(string charset)
    {
      int length;
      int start;

      if (string.IsNullOrEmpty(charset))
      {
        return string.Empty;
      }
      else
      {
        int end;

        length = charset.Length;

        start = 0;
        end = length - 1;

        while (start < length && (Char.IsWhiteSpace(charset[start]) || charset[start] == '\'' || charset[start] == '"'))
        {
          start++;
        }

        // Stops at start so a string made only of trimmed characters ends with a length of zero
        // instead of a negative one.
        while (end >= start && (Char.IsWhiteSpace(charset[end]) || charset[end] == '\'' || charset[end] == '"'))
        {
          end--;
        }

        length = end - start + 1;

        if (length == charset.Length)
        {
          // trimmed nothing
          return charset;
        }
        else if (length == 0)
        {
          return string.Empty;
        }
        else
        {
          return charset.Substring(start, length);
        }
      }
    }

    /// <summary>
    /// Reads a number from a name made of two letters followed by digits, returning -1 when the
    /// shape does not fit; for example "xy123" has length 5, index 2 is a digit, and "123" parses
    /// to 123.
    /// </summary>
    private static int ParseCodePageFromInvalidCode(string charset)
    {
      int result;
      int length;

      result = -1;
      if (charset.Length > 3 && Char.IsLetter(charset[0]) && Char.IsLetter(charset[1]))
      {
        bool codePage;
        int i;

        codePage = true;
        length = charset.Length;

        // The last two characters are not checked here; if they are not digits, int.TryParse fails
        // and sets the result to 0, which GetEncoding treats as no code page.
        for (i = 2; i < length - 2; i++)
        {
          if (Char.IsDigit(charset[i]) == false)
          {
            codePage = false;
            break;
          }
        }

        if (codePage)
        {
          int.TryParse(charset.Substring(2), out result);
        }
      }

      return result;
    }

    /// <summary>
    /// Adds a header through WebHeaderCollection's non-public AddWithoutValidate, used for Expect
    /// and Proxy-Connection, which the public Add rejects as restricted headers.
    /// </summary>
    private void AddWithoutValidate(HttpWebRequest wr, string name, string value)
    {
      if (_addWithoutValidateMethod == null)
      {
        _addWithoutValidateMethod = typeof(WebHeaderCollection).GetMethod("AddWithoutValidate", BindingFlags.NonPublic | BindingFlags.Instance);
      }

      _addWithoutValidateMethod.Invoke(wr.Headers, new object[] { name, value });
    }

    /// <summary>
    /// Opens the raw response stream and copies it without decoding; a null stream throws with the
    /// URI in the message, and the stream is disposed when the copy ends.
    /// </summary>
    private void DownloadResponse(IHttpResponse response, Stream outputStream, long expectedTotalBytesToReceive, CancellationToken cancellationToken)
    {
      if (response == null)
      {
        throw new ArgumentNullException(nameof(response));
      }

      using (Stream inputStream = response.GetResponseStream())
      {
        if (inputStream == null)
        {
          throw new InvalidOperationException($"{response.Uri}: Response stream is null when trying to read. The response might not set a Content-Length based on your encoding preferences.");
        }

        DownloadResponse(response, inputStream, outputStream, expectedTotalBytesToReceive, cancellationToken);
      }
    }

    /// <summary>
    /// Reads one response body into the output stream, choosing raw copy or decompression from the
    /// Content-Encoding header.
    /// </summary>
    private void ProcessResponse(IHttpResponse response, Stream outputStream, long expectedTotalBytesToReceive, CancellationToken cancellationToken)
    {
      DownloadingEventArgs e;

      e = new DownloadingEventArgs(response);

      // A Downloading handler that sets Cancel skips everything below: no data is read, the
      // response is not closed and Downloaded is not raised.
      OnDownloading(e);

      if (!e.Cancel)
      {
        // Clears any earlier Cancel call so that only calls made during this download stop it.
        _cancelled = false;

        try
        {
          ContentEncoding creationEncoding;
          string contentEncoding;

          contentEncoding = response.Headers[HttpResponseHeader.ContentEncoding];
          creationEncoding = string.IsNullOrEmpty(contentEncoding) ? ContentEncoding.None : GetContentEncoding(contentEncoding);

          // Unknown codings throw unless IgnoreUnknownContentEncoding is set; the finally block
          // still closes the response and raises Downloaded.
          if (creationEncoding == ContentEncoding.Unknown && !_ignoreUnknownContentEncoding)
          {
            throw new NotSupportedException($"Content encoding '{contentEncoding}' is not supported.")
            {
              Data = { { "Uri", response.Uri.OriginalString } }
            };
          }

          // Bodies with no coding, identity, an ignored unknown coding, or with automatic
          // decompression turned off are copied byte for byte.
          if (creationEncoding == ContentEncoding.None || creationEncoding == ContentEncoding.Identity || creationEncoding == ContentEncoding.Unknown || !_enableAutomaticDecompression)
          {
            DownloadResponse(response, outputStream, expectedTotalBytesToReceive, cancellationToken);
          }
          else
          {
            using (Stream inputStream = response.GetResponseStream())
            {
              if (inputStream == null)
              {
                throw new InvalidDataException("Response stream is null when trying to read. The response might not set a Content-Length based on your encoding preferences.")
                {
                  Data = { { "Uri", response.Uri.OriginalString } }
                };
              }

              // The decoding streams leave this input open, and this using block disposes it once
              // decompression ends.
              DecompressFile(response, creationEncoding, inputStream, outputStream, expectedTotalBytesToReceive, cancellationToken);
            }
          }
        }
        finally
        {
          // Runs on success and on any exception, so Downloaded is raised even when reading or
          // decoding fails.
          response.Close();

          OnDownloaded(new HttpResponseEventArgs(response));
        }
      }
    }

    /// <summary>
    /// Without an encoding only "utf-8" is accepted; otherwise the encoding's web name comes first
    /// and other charsets follow at lower weight, so an encoding whose WebName is "iso-8859-1"
    /// yields "iso-8859-1,utf-8;q=0.7,*;q=0.7".
    /// </summary>
    private void SetAcceptCharsets(HttpWebRequest wr, Encoding encoding)
    {
      if (encoding == null)
      {
        wr.Headers.Add(HttpRequestHeader.AcceptCharset, "utf-8");
      }
      else
      {
        StringBuilder sb;

        sb = StringBuilderPool.Rent(16);

        sb.Append(encoding.WebName);

        if (encoding.WebName != "utf-8")
        {
          sb.Append(",utf-8;q=0.7,*;q=0.7");
        }

        wr.Headers.Add(HttpRequestHeader.AcceptCharset, StringBuilderPool.ToStringAndRelease(sb));
      }
    }

    private void SetAcceptContentTypes(HttpWebRequest wr, string value)
    {
      if (!string.IsNullOrEmpty(value))
      {
        wr.Accept = value;
      }
    }

    /// <summary>
    /// Adds Accept-Encoding only when the web request does not yet carry a Content-Encoding header;
    /// a None coding advertises "identity" instead of sending no header.
    /// </summary>
    private void SetAcceptEncodings(WebRequest wreq, ContentEncoding contentEncoding)
    {
      string value;
      string header;

      header = wreq.Headers[HttpRequestHeader.ContentEncoding];

      if (header == null)
      {
        value = GetContentEncoding(contentEncoding);

        if (value == null)
        {
          value = "identity";
        }

        wreq.Headers.Add(HttpRequestHeader.AcceptEncoding, value);
      }
    }

    private void SetAcceptLanguages(HttpWebRequest wr, string value)
    {
      if (!string.IsNullOrEmpty(value))
      {
        wr.Headers[HttpRequestHeader.AcceptLanguage] = value;
      }
    }

    private void SetContentType(HttpWebRequest wr, string value)
    {
      if (!string.IsNullOrEmpty(value))
      {
        wr.ContentType = value;
      }
    }

    private void SetIfModifiedSince(IHttpRequest request)
    {
      DateTime date;

      date = request.IfModifiedSince;

      // DateTime.MinValue means not set; a value of Unspecified kind is treated as local time by
      // ToUniversalTime before formatting.
      if (date > DateTime.MinValue)
      {
        // Formats the date in the HTTP form "ddd, dd MMM yyyy HH:mm:ss GMT" using the invariant
        // culture, so day and month names are English whatever the current culture; SetHeaders
        // later parses this text back into HttpWebRequest.IfModifiedSince.
        request.Headers.Add(HttpRequestHeader.IfModifiedSince, date.ToUniversalTime().ToString(@"ddd, dd MMM yyyy HH:mm:ss \G\M\T", CultureInfo.InvariantCulture));
      }
    }

    /// <summary>
    /// The ETag text is sent as given, without adding quotes.
    /// </summary>
    private void SetIfNoneMatch(IHttpRequest request)
    {
      string noneMatch;

      noneMatch = request.ETag;

      if (!string.IsNullOrEmpty(noneMatch))
      {
        request.Headers.Add(HttpRequestHeader.IfNoneMatch, noneMatch);
      }
    }

    /// <summary>
    /// Builds an application/x-www-form-urlencoded body from the post values and writes it as the
    /// request body; a null value yields "key=" with nothing after the equals sign.
    /// </summary>
    private void SetPostData(HttpWebRequest wr, IHttpRequest request)
    {
      if (request.PostValues != null)
      {
        StringBuilder sb;
        byte[] buffer;

        wr.ContentType = "application/x-www-form-urlencoded";

        sb = StringBuilderPool.Rent(16);

        foreach (KeyValuePair<string, object> pair in request.PostValues.ToDictionary())
        {
          if (sb.Length > 0)
          {
            sb.Append('&');
          }

          sb.Append(EscapeFormValue(pair.Key));
          sb.Append('=');

          if (pair.Value != null)
          {
            sb.Append(EscapeFormValue(pair.Value.ToString()));
          }
        }

        // The form text is converted with the request's Encoding, which the private CreateRequest
        // sets to UTF-8 when none is given.
        buffer = request.Encoding.GetBytes(StringBuilderPool.ReleaseToString(sb));

        SetRequestData(wr, buffer);
      }
    }

    /// <summary>
    /// Returns early when post values exist and their dictionary is null or non-empty, leaving the
    /// body alone; otherwise, with no body buffer, it sets ContentLength to zero so the request
    /// states an empty body.
    /// </summary>
    private void SetPostData(HttpWebRequest wr, object data, byte[] buffer)
    {
      if (data != null)
      {
        IDictionary<string, object> dictionary;

        dictionary = data.ToDictionary();

        if (dictionary == null || dictionary.Count != 0)
        {
          return;
        }
      }

      if (buffer == null || buffer.Length == 0)
      {
        wr.ContentLength = 0;
      }
    }

    /// <summary>
    /// Only acts when UseProxy is set: an explicit address builds a WebProxy, otherwise
    /// UseSystemProxy selects the system proxy; in every other case the request's proxy is left
    /// unchanged.
    /// </summary>
    private void SetProxy(HttpWebRequest wr, IProxySettings proxySettings)
    {
      if (proxySettings != null)
      {
        if (proxySettings.UseProxy)
        {
          if (!string.IsNullOrEmpty(proxySettings.Address))
          {
            WebProxy proxy;
            Uri address;

            // A positive port overrides any port in the address; zero or less keeps the address as
            // given.
            if (proxySettings.Port > 0)
            {
              UriBuilder uriBuilder;

              uriBuilder = new UriBuilder(proxySettings.Address);
              uriBuilder.Port = proxySettings.Port;

              address = uriBuilder.Uri;
            }
            else
            {
              address = new Uri(proxySettings.Address);
            }

            proxy = new WebProxy
            {
              Address = address,
              BypassList = proxySettings.BypassList ?? _emptyStringArray,
              UseDefaultCredentials = proxySettings.UseDefaultCredentials,
              BypassProxyOnLocal = proxySettings.BypassOnLocal
            };

            // Credentials are attached only when a user name is present; password and domain are
            // passed as given.
            if (!string.IsNullOrEmpty(proxySettings.UserName))
            {
              proxy.Credentials = new NetworkCredential(proxySettings.UserName, proxySettings.Password, proxySettings.Domain);
            }

            wr.Proxy = proxy;
          }
          else if (proxySettings.UseSystemProxy)
          {
            wr.Proxy = WebRequest.GetSystemWebProxy();
          }
        }
      }
    }

    /// <summary>
    /// Setting ContentLength before opening the stream fixes the body size; once GetRequestStream
    /// is called the request's headers can no longer be changed.
    /// </summary>
    private void SetRequestData(HttpWebRequest wr, byte[] value)
    {
      if (value != null && value.Length != 0)
      {
        wr.ContentLength = value.Length;

        Stream stream;

        stream = wr.GetRequestStream();

        try
        {
          stream.Write(value, 0, value.Length);
        }
        finally
        {
          stream?.Dispose();
        }
      }
    }

    /// <summary>
    /// Copies custom headers onto the web request, routing restricted names to the matching
    /// HttpWebRequest properties because HttpWebRequest does not accept them through Headers.Add.
    /// </summary>
    private void SetHeaders(HttpWebRequest wr, HttpHeaderCollection headers)
    {
      foreach (HttpHeader header in headers)
      {
        int index;

        // Array.IndexOf compares names with ordinal equality, so a header already present is
        // skipped only when its name matches in the same case.
        index = Array.IndexOf(wr.Headers.AllKeys, header.Name);

        if (index != -1)
        {
          continue;
        }

        if (string.Equals(header.Name, "Accept", StringComparison.OrdinalIgnoreCase))
        {
          wr.Accept = header.Value;
        }
        else if (string.Equals(header.Name, "Connection", StringComparison.OrdinalIgnoreCase))
        {
          wr.Connection = header.Value;
        }
        else if (string.Equals(header.Name, "Content-Type", StringComparison.OrdinalIgnoreCase))
        {
          wr.ContentType = header.Value;
        }
        else if (string.Equals(header.Name, "Content-Length", StringComparison.OrdinalIgnoreCase))
        {
          // A non-numeric Content-Length value makes Convert.ToInt64 throw, which stops the whole
          // request build.
          wr.ContentLength = Convert.ToInt64(header.Value);
        }
        else if (string.Equals(header.Name, "Expect", StringComparison.OrdinalIgnoreCase))
        {
          AddWithoutValidate(wr, "Expect", header.Value);
        }
        else if (string.Equals(header.Name, "If-Modified-Since", StringComparison.OrdinalIgnoreCase))
        {
          // The value is parsed with the invariant culture, matching the text SetIfModifiedSince
          // writes.
          wr.IfModifiedSince = DateTime.Parse(header.Value, CultureInfo.InvariantCulture);
        }
        else if (string.Equals(header.Name, "Keep-Alive", StringComparison.OrdinalIgnoreCase))
        {
          // Keep-Alive can only be set through the request's KeepAlive flag; supplying it as a
          // header fails the request build.
          throw new NotSupportedException("WebRequest does not support changing the Keep-Alive setting.");
        }
        else if (string.Equals(header.Name, "Proxy-Connection", StringComparison.OrdinalIgnoreCase))
        {
          AddWithoutValidate(wr, "Proxy-Connection", header.Value);
        }
        else if (string.Equals(header.Name, "Referer", StringComparison.OrdinalIgnoreCase))
        {
          wr.Referer = header.Value;
        }
        else if (string.Equals(header.Name, "Transfer-Encoding", StringComparison.OrdinalIgnoreCase))
        {
          wr.TransferEncoding = header.Value;
        }
        else if (string.Equals(header.Name, "User-Agent", StringComparison.OrdinalIgnoreCase))
        {
          wr.UserAgent = header.Value;
        }
        else
        {
          // Add as a custom request header.
          wr.Headers.Add(header.Name, header.Value);
        }
      }
    }

    /// <summary>
    /// Narrows the public CreateRequest result to HttpRequest to set the charset and content
    /// coding; the cast holds because that method always constructs an HttpRequest.
    /// </summary>
    private IHttpRequest CreateRequest(Uri uri, string method, Encoding encoding, ContentEncoding contentEncoding)
    {
      HttpRequest result;

      result = (HttpRequest)CreateRequest(uri, method);

      // A null encoding becomes UTF-8, which fixes both the Accept-Charset header and the form
      // body encoding for this request.
      result.Encoding = encoding ?? Encoding.UTF8;
      result.ContentEncoding = contentEncoding;

      return result;
    }

    #endregion
  }
}
