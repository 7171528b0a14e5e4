/*
 * Describes one URI to crawl: where it came from (source kind, HTML tag and referring UriInfo),
 * whether to force its download, and a Distance counter. The Uri can never be null at
 * construction, because every constructor chains to the one that checks it.
 */
using System;

namespace Cyotek.Web.Crawler
{
  public sealed class UriInfo
  {
    # region Fields

    private bool _forceDownload;
    private UriInfo _referrer;
    private UriSource _source;
    private HtmlTag _tag;
    private Uri _uri;
    private int _distance;

    #endregion

    # region Constructors

    /// <summary>
    /// A URI given with no source is treated as coming from the user, and its tag as unknown.
    /// </summary>
    public UriInfo(Uri uri)
      : this(uri, UriSource.User)
    {
    }

    public UriInfo(Uri uri, UriSource source)
      : this(uri, source, HtmlTag.Unknown)
    {
    }

    /// <summary>
    /// Giving a referrer marks the URI as a redirect, with an unknown tag.
    /// </summary>
    public UriInfo(Uri uri, UriInfo referrer)
      : this(uri, UriSource.Redirect)
    {
      this.Referrer = referrer;
    }

    public UriInfo(Uri uri, UriSource source, HtmlTag sourceTag)
    {
      if (uri == null)
        throw new ArgumentNullException(nameof(uri));

      this.Uri = uri;
      this.Source = source;
      this.Tag = sourceTag;
    }

    #endregion

    # region Public Properties

    public bool ForceDownload
    {
      get { return this._forceDownload; }
      set { this._forceDownload = value; }
    }

    public UriInfo Referrer
    {
      get { return this._referrer; }
      set { this._referrer = value; }
    }

    public UriSource Source
    {
      get { return this._source; }
      set { this._source = value; }
    }

    public HtmlTag Tag
    {
      get { return this._tag; }
      set { this._tag = value; }
    }

    public Uri Uri
    {
      get { return this._uri; }
      set { this._uri = value; }
    }

    /// <summary>
    /// Starts at 0, since no constructor sets it.
    /// </summary>
    public int Distance
    {
      get { return this._distance; }
      set { this._distance = value; }
    }

    #endregion
    #region Public Methods
    /// <summary>
    /// Shows the URI as it was originally written. Only if Uri has been set to null afterwards does
    /// it fall back to the type name.
    /// </summary>
    public override string ToString() => this.Uri?.OriginalString ?? base.ToString();

    #endregion
  }
}
