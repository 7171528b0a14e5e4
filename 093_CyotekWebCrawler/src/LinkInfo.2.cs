namespace Cyotek.Web.Crawler
{
  #region | Using |

  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.IO;
  using System.Text;
  using System.Net;
  using Cyotek.Net.Http;

  #endregion

  // ReSharper disable DoNotCallOverridableMethodsInConstructor

  /// <summary>
  /// Holds information about a link.
  /// </summary>
  /// <seealso cref="T:Cyotek.PropertyNotificationObject" />
  /// <seealso cref="T:ICloneable" />
  public partial class LinkInfo : PropertyNotificationObject
  {
    #region Instance Fields

    /// <summary>
    /// Each count gives how many leading slots of its array are in use. Link id arrays may be
    /// longer than the count, and every array is null while its count is zero.
    /// </summary>
    private Int32 incomingLinkCount;

    private Sid[] incomingLinkIds;

    private Int32 outgoingLinkCount;

    private Sid[] outgoingLinkIds;

    private Int32 requestHeaderCount;

    private HttpHeader[] requestHeaders;

    private Int32 responseHeaderCount;

    private HttpHeader[] responseHeaders;

    /// <summary>
    /// Canonical and redirect targets are held as ids and resolved through Owner. An empty Sid
    /// means none, and the setters store Sid.Zero for null.
    /// </summary>
    private Sid canonical;

    private Boolean excluded;

    private Exception exception;

    private HostRelationship relationship;

    private Int32 distance;

    private SkipReason skipReason;

    private UriSource source;

    private HtmlTag sourceTag;

    private String title;

    private String description;

    private WebCrawlerAction action;

    private Sid id;

    private Int64 contentLength;

    private String contentType;

    private String eTag;

    private TimeSpan duration;

    private String errorText;

    private Int32 firstSeenScanIndex;

    private HttpStatusCode httpStatus;

    private Boolean isExternal;

    private DateTime? lastDownloaded;

    private Int32 lastDownloadedScanIndex;

    private String lastModified;

    private String localFileName;

    private Int32 scanIndex;

    private Sid redirectsTo;

    /// <summary>
    /// Zero means the level has not been computed yet.
    /// </summary>
    private Int32 level;
    private Uri uri;


    private LinkInfo parent;

    #endregion
    #region Public Properties

    /// <summary>
    /// Gets or sets the action which was taken for this instance.
    /// </summary>
    /// <value>The action.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public WebCrawlerAction Action
    {
      get { return this.action; }
      set { this.action = value; }
    }

    /// <summary>
    /// Gets or sets the canonical link.
    /// </summary>
    public LinkInfo Canonical
    {
      // Resolved through Owner on each read; gives null when no canonical id is set or there is no
      // Owner.
      get { return !this.canonical.IsEmpty && this.Owner != null ? this.Owner[this.canonical] : null; }
      // Stores only the Id, and null clears it to Sid.Zero. The change is announced as
      // CanonicalId.
      set { this.UpdateAssignment(ref this.canonical, !(value is null) ? value.Id : Sid.Zero, "CanonicalId"); }
    }

    /// <summary>
    /// Gets or sets the canonical id.
    /// </summary>
    /// <value>The canonical id.</value>
    public Sid CanonicalId
    {
      get { return this.canonical; }
      // Assigning the id directly raises no change notification.
      set { this.canonical = value; }
    }

    /// <summary>
    /// Gets or sets the length of the content.
    /// </summary>
    /// <value>The length of the content.</value>
    public Int64 ContentLength
    {
      get { return this.contentLength; }
      set { this.UpdateAssignment(ref this.contentLength, value, "ContentLength"); }
    }

    /// <summary>
    /// Gets or sets the type of the content.
    /// </summary>
    /// <value>The type of the content.</value>
    public String ContentType
    {
      get { return this.contentType; }
      set { this.UpdateAssignment(ref this.contentType, value, "ContentType"); }
    }

    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    /// <value>The description.</value>
    public String Description
    {
      get { return this.description; }
      set { this.UpdateAssignment(ref this.description, value, "Description"); }
    }

    /// <summary>
    /// Gets or sets the distance from the start URI.
    /// </summary>
    [Category("Data")]
    [DefaultValue(0)]
    public Int32 Distance
    {
      get { return this.distance; }
      set { this.UpdateAssignment(ref this.distance, value, "Distance"); }
    }

    /// <summary>
    /// Gets or sets the title.
    /// </summary>
    /// <value>The title.</value>
    public String DocumentTitle
    {
      get { return this.title; }
      set { this.UpdateAssignment(ref this.title, value, "DocumentTitle"); }
    }

    /// <summary>
    /// Gets or sets the duration.
    /// </summary>
    public TimeSpan Duration
    {
      get { return this.duration; }
      set { this.UpdateAssignment(ref this.duration, value, "Duration"); }
    }

    /// <summary>
    /// Gets or sets the error text.
    /// </summary>
    /// <value>The error text.</value>
    public String ErrorText
    {
      get { return this.errorText; }
      set { this.UpdateAssignment(ref this.errorText, value, "ErrorText"); }
    }

    /// <summary>
    /// Gets or sets the entity tag for this instance.
    /// </summary>
    /// <value>The entity tag for the downloaded content.</value>
    public String ETag
    {
      get { return this.eTag; }
      set { this.UpdateAssignment(ref this.eTag, value, "ETag"); }
    }

    /// <summary>
    /// Gets or sets the exception.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Exception Exception
    {
      get { return this.exception; }
      set
      {
        // Setting the exception raises no notification of its own. ErrorText takes the message of
        // the innermost exception, and null leaves ErrorText as it was.
        this.exception = value;

        if (value != null)
        {
          this.ErrorText = value.GetBaseException().Message;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="LinkInfo"/> is excluded.
    /// </summary>
    /// <value><c>true</c> if excluded; otherwise, <c>false</c>.</value>
    public Boolean Excluded
    {
      get { return this.excluded; }
      set { this.UpdateAssignment(ref this.excluded, value, "Excluded"); }
    }

    /// <summary>
    /// Gets or sets the index of the scan during which this instance was first seen.
    /// </summary>
    public Int32 FirstSeenScanIndex
    {
      get { return this.firstSeenScanIndex; }
      set { this.UpdateAssignment(ref this.firstSeenScanIndex, value, "FirstSeenScanIndex"); }
    }

    /// <summary>
    /// Gets or sets the HTTP status code of the download.
    /// </summary>
    public HttpStatusCode HttpStatus
    {
      get { return this.httpStatus; }
      set { this.UpdateAssignment(ref this.httpStatus, value, "HttpStatus"); }
    }

    /// <summary>
    /// Gets or sets an identifier for this instance.
    /// </summary>
    public Sid Id
    {
      get { return this.id; }
      set { this.UpdateAssignment(ref this.id, value, "Id"); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance represents an externally-linked URI.
    /// </summary>
    /// <value><c>true</c> if this instance is external; otherwise, <c>false</c>.</value>
    [Category("Data")]
    [DefaultValue(false)]
    public Boolean IsExternal
    {
      get { return this.isExternal; }
      set { this.UpdateAssignment(ref this.isExternal, value, "IsExternal"); }
    }

    /// <summary>
    /// Gets or sets the relationship between the URI and the host the crawler is running on.
    /// </summary>
    /// <value>The relationship.</value>
    [Category("")]
    [DefaultValue(typeof(HostRelationship), "None")]
    public HostRelationship Relationship
    {
      get { return this.relationship; }
      set { this.UpdateAssignment(ref this.relationship, value, "Relationship"); }
    }

    /// <summary>
    /// Gets or sets the source of this URI.
    /// </summary>
    /// <value>The source.</value>
    public UriSource Source
    {
      get { return this.source; }
      set { this.UpdateAssignment(ref this.source, value, "Source"); }
    }

    /// <summary>
    /// Gets or sets the source tag.
    /// </summary>
    /// <value>The source tag.</value>
    public HtmlTag SourceTag
    {
      get { return this.sourceTag; }
      set { this.UpdateAssignment(ref this.sourceTag, value, "SourceTag"); }
    }

    /// <summary>
    /// Gets or sets the temporary file associated with this instance.
    /// </summary>
    /// <value>The temporary file name.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public String TempFileName { get; set; }

    /// <summary>
    /// Gets or sets the URI for this instance.
    /// </summary>
    /// <value>The URI.</value>
    public Uri Uri
    {
      get { return this.uri; }
      set { this.UpdateAssignment(ref this.uri, value, "Uri"); }
    }

    internal LinkInfo ParentLink
    {
      get { return this.parent; }
      set { this.parent = value; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Initialises a new instance of the <see cref="LinkInfo"/> class.
    /// </summary>
    public LinkInfo()
    {
    }

    /// <summary>
    /// Initialises a new instance of the <see cref="LinkInfo"/> class.
    /// </summary>
    /// <param name="url">A string that specifies the HTTP URI.</param>
    public LinkInfo(String url)
      : this(new Uri(url))
    {
    }

    /// <summary>
    /// Initialises a new instance of the <see cref="LinkInfo"/> class.
    /// </summary>
    /// <param name="uri">The <see cref="Uri"/> to the link.</param>
    public LinkInfo(Uri uri)
      : this()
    {
      // The field is assigned directly, so construction raises no change notification.
      this.uri = uri;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Copies the properties of an <see cref="IHttpResponse"/> to this instance.
    /// </summary>
    /// <param name="response">The response to copy from.</param>
    public void CopyFrom(IHttpResponse response)
    {
      IHttpRequest request;

      request = response.OriginalRequest;

      // Request headers are replaced only when the original request and its headers exist;
      // otherwise, headers from an earlier request remain.
      if (request != null)
      {
        HttpHeaderCollection reqHeaders;

        reqHeaders = request.Headers;

        if (reqHeaders != null)
        {
          this.SetRequestHeaders(reqHeaders);
        }
      }

      // Response headers must be stored first, because ETag is read back from them below. A null
      // Headers collection throws ArgumentNullException.
      this.SetResponseHeaders(response.Headers);
      // ContentType holds the result of MimeHelpers.GetMimeType rather than the raw header.
      // GetEncodingFromContentType therefore reads the raw Content-Type response header.
      this.ContentType = MimeHelpers.GetMimeType(response.ContentType);
      this.ContentLength = response.ContentLength;
      this.HttpStatus = response.StatusCode;

      // A HEAD response leaves ETag and LastModified untouched, so values from an earlier full
      // download are kept.
      if (response.Method != "HEAD")
      {
        this.ETag = this.GetResponseHeaderValue("ETag");
        this.LastModified = response.LastModified;
      }
    }

    /// <summary>
    /// Gets the encoding for this instance.
    /// </summary>
    /// <returns>An object that represents the desired encoding.</returns>
    public Encoding GetEncoding()
    {
      Encoding encoding;

      // For HTML saved to an existing local file, the encoding comes from the content itself and
      // the Content-Type header is not consulted.
      if (!String.IsNullOrEmpty(this.localFileName) && MimeHelpers.IsHtml(this.contentType) && File.Exists(this.localFileName))
      {
        using (Stream stream = File.OpenRead(this.localFileName))
        {
          encoding = HttpClient.GetEncodingFromContent(stream);
        }
      }
      else
      {
        encoding = this.GetEncodingFromContentType();
      }

      // As a last resort, the encoding is detected from the local file, with UTF-8 as the default.
      if (encoding is null)
      {
        encoding = EncodingDetector.GetFileEncoding(this.localFileName, Encoding.UTF8);
      }

      return encoding;
    }

    /// <summary>
    /// Gets the encoding for this instance based on the specified stream.
    /// </summary>
    /// <param name="stream">The stream to read content from.</param>
    /// <returns>An object that represents the desired encoding.</returns>
    public Encoding GetEncoding(Stream stream)
    {
      Encoding encoding = null;

      // The order is content sniffing for HTML, then the Content-Type charset, then detection with
      // UTF-8 as the default.
      if (MimeHelpers.IsHtml(this.contentType))
      {
        encoding = HttpClient.GetEncodingFromContent(stream);
      }

      if (encoding is null)
      {
        encoding = this.GetEncodingFromContentType();
      }

      if (encoding is null)
      {
        encoding = EncodingDetector.DetectEncodingFromStream(stream, Encoding.UTF8);
      }

      return encoding;
    }

    /// <summary>
    /// Gets the encoding for this instance from the content type string.
    /// </summary>
    public Encoding GetEncodingFromContentType()
    {
      return HttpClient.GetEncodingFromContentType(this.GetResponseHeaderValue("Content-Type"), null);
    }

    /// <summary>
    /// Gets the last redirect in the chain of redirects starting from this instance.
    /// </summary>
    public LinkInfo GetLastLink()
    {
      LinkInfo last;

      if (this.IsRedirect)
      {
        last = this;
        // Follows RedirectsTo until reaching a link that is not a redirect, remembering the ids
        // passed so that a loop ends the walk. On a loop, this instance itself is returned. For
        // example, A→B→C gives C, and A→B→C→B gives A. Every hop must resolve, so Owner must be
        // set.
        HashSet<Int32> visited = new HashSet<Int32>();
        while (true)
        {
          last = last.RedirectsTo;

          if (!last.IsRedirect)
          {
            break;
          }

          if (visited.Contains((Int32)last.Id))
          {
            last = this;
            break;
          }

          visited.Add((Int32)last.Id);
        }
      }
      else
      {
        last = this;
      }

      return last;
    }

    #endregion

    #region Overridden Members

    /// <summary>
    /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
    /// </summary>
    /// <returns>A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.</returns>
    public override String ToString()
    {
      // Returns an empty string when no URI is set.
      return this.uri != null ? UriHelpers.ToRawString(this.uri) : String.Empty;
    }

    #endregion

    #region | ICloneable Interface |

    Object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion
  }
}
