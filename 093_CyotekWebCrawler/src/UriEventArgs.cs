/*
 * Event data reporting a Uri with an optional HTTP status code and description, which only
 * constructors or subclasses can set because the setters are protected.
 */
using System;
using System.Net;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler
{
  public class UriEventArgs : EventArgs
  {
    #region Fields

    private HttpStatusCode _statusCode;
    private string _statusDescription;
    private Uri _uri;

    #endregion

    #region Constructors

    /// <summary>
    /// Passes a status code of 0 and a null description, so StatusCode holds 0 and
    /// StatusDescription is null.
    /// </summary>
    public UriEventArgs(Uri uri)
      : this(uri, 0, null)
    {
    }

    public UriEventArgs(Uri uri, HttpStatusCode httpStatusCode, string httpStatusDescription)
      : this()
    {
      this.Uri = uri;
      this.StatusCode = httpStatusCode;
      this.StatusDescription = httpStatusDescription;
    }

    /// <summary>
    /// Fills the description from HttpClient.GetStatusDesription, so passing
    /// HttpStatusCode.NotFound stores that helper's text for 404 rather than a caller-supplied
    /// string.
    /// </summary>
    public UriEventArgs(Uri uri, HttpStatusCode httpStatusCode)
      : this(uri, httpStatusCode, HttpClient.GetStatusDesription(httpStatusCode))
    {
    }

    #endregion

    #region Protected Constructors

    protected UriEventArgs()
    {
    }

    #endregion

    #region Properties

    public HttpStatusCode StatusCode
    {
      get { return _statusCode; }
      protected set { _statusCode = value; }
    }

    public string StatusDescription
    {
      get { return _statusDescription; }
      protected set { _statusDescription = value; }
    }

    public Uri Uri
    {
      get { return _uri; }
      protected set { _uri = value; }
    }

    #endregion
  }
}
