#region Using Directives

using System;
using System.Text;

#endregion

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Specialized Uri for dealing with relative references.
  /// </summary>
  /// <remarks>
  /// <code>
  /// URI-reference = URI / relative-ref
  /// 
  /// URI = scheme ":" hier-part [ "?" query ] [ "#" fragment ]
  /// 
  /// hier-part = "//" authority path-abempty 
  ///             / path-absolute 
  ///             / path-rootless 
  ///             / path-empty
  /// scheme = a-z *(a-z / 0-9 / + / - / .)
  /// 
  /// authority = [ userinfo "@" ] host [ ":" port ]
  /// userinfo = *( unreserved / pct-encoded / sub-delims / ":" )
  /// host = IP-literal / ipv4address / reg-name
  /// reg-name = *( unreserved / pct-encoded / sub-delims )
  /// port = *DIGIT
  /// 
  /// path = path-abempty       ; begins with "/" or is empty
  ///      / path-absolute      ; begins with "/" but not "//"
  ///      / path-noscheme      ; begins with a non-colon segment
  ///      / path-rootless      ; begins with a segment
  ///      / path-empty         ; zero characters
  /// 
  /// path-abempty = *( "/" segment )
  /// path-absolute = "/" [ segment-nz *( "/" segment ) ]
  /// path-noscheme = segment-nz-nc *( "/" segment )
  /// path-rootless = segment-nz *( "/" segment )
  /// path-empty = 0<pchar>
  /// 
  /// segment = *pchar
  /// segment-nz = 1*pchar
  /// segment-nz-nc = 1*( unreserved / pct-encoded / sub-delims / "@" )
  ///               ; non-zero-length segment without any colon ":"
  /// 
  /// pchar = unreserved / pct-encoded / sub-delims / ":" / "@"
  /// 
  /// query = *( pchar / "/" / "?" )
  /// 
  /// fragment = *( pchar / "/" / "?" )
  /// 
  /// pct-encoded = "%" HEXDIG HEXDIG
  /// 
  /// unreserved = ALPHA / DIGIT / "-" / "." / "_" / "~"
  /// reserved = gen-delims / sub-delims
  /// gen-delims = ":" / "/" / "?" / "#" / "[" / "]" / "@"
  /// sub-delims = "!" / "$" / "&" / "'" / "(" / ")"
  ///            / "*" / "+" / "," / ";" / "="
  ///
  /// -- <see href="http://tools.ietf.org/html/rfc3986">RFC 3986</see>
  /// </code>
  /// </remarks>
  internal class LinkCrawler
  {
    #region Instance Fields

    private string _fragment;

    private string _path;

    private string _query;

    private string _scheme;

    private string _toStringCache;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LinkCrawler"/> class.
    /// </summary>
    public LinkCrawler()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LinkCrawler"/> class.
    /// </summary>
    /// <param name="url">The string that defines the Uri.</param>
    public LinkCrawler(string url)
      : this()
    {
      this.Parse(url);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the path, the name the visual link map shows a node by.
    /// </summary>
    public string FileName
    {
      get { return _path; }
    }

    /// <summary>
    /// Gets or sets the fragment.
    /// </summary>
    public string Fragment
    {
      get { return _fragment; }
      set
      {
        _fragment = value;

        _toStringCache = null;
      }
    }

    /// <summary>
    /// Gets or sets the path.
    /// </summary>
    public string Path
    {
      get { return _path; }
      set
      {
        _path = value;

        _toStringCache = null;
      }
    }

    /// <summary>
    /// Gets or sets the query.
    /// </summary>
    public string Query
    {
      get { return _query; }
      set
      {
        _query = value;

        _toStringCache = null;
      }
    }

    /// <summary>
    /// Gets or sets the scheme.
    /// </summary>
    public string Scheme
    {
      get { return _scheme; }
      set
      {
        _scheme = value;

        _toStringCache = null;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Resolves the relative reference to an absolute Uri.
    /// </summary>
    /// <param name="baseUri">The base Uri.</param>
    /// <param name="relativeUri">The Uri whose path is used when no path is set.</param>
    public void Resolve(System.Uri baseUri, System.Uri relativeUri)
    {
      // Runs only for references with no scheme; a link that already has a scheme is left
      // untouched.
      if (string.IsNullOrEmpty(_scheme))
      {
        StringBuilder builder;
        System.Uri source;

        this.Scheme = baseUri.Scheme;

        // With no path, the relative Uri supplies authority and path; otherwise the base does and
        // the link's own path is appended.
        source = string.IsNullOrEmpty(_path) ? relativeUri : baseUri;

        builder = StringBuilderCache.Acquire(16);

        this.AuthorityToString(builder, source);
        builder.Append(source.AbsolutePath);

        if (!string.IsNullOrEmpty(_path))
        {
          int length;

          length = builder.Length;

          // Drops one of two adjoining separators, so a base ending in "/a/" plus "/b" gives
          // "/a/b" rather than "/a//b".
          if (length > 0 && (builder[length - 1] == '\\' || builder[length - 1] == '/') && (_path[0] == '\\' || _path[0] == '/'))
          {
            // Already has a terminating directory separator
            builder.Append(_path, 1, _path.Length - 1);
          }
          else
          {
            builder.Append(_path);
          }
        }

        // Written to the field directly, so the cached string is not cleared here; Scheme's setter
        // above has already cleared it.
        _path = StringBuilderCache.ToStringAndRelease(builder);
      }
    }

    /// <summary>
    /// Parses the specified URI (the name the visual link map calls).
    /// </summary>
    public void SetUri(string uri)
    {
      this.Parse(uri);
    }

    /// <summary>
    /// Parses the specified URI.
    /// </summary>
    /// <param name="uri">The URI.</param>
    public void Parse(string uri)
    {
      // Every part is reset first so a reused instance keeps nothing from an earlier parse; blank
      // input leaves all parts null.
      _fragment = null;
      _path = null;
      _query = null;
      _scheme = null;
      _toStringCache = null;

      if (!string.IsNullOrWhiteSpace(uri))
      {
        StringBuilder builder;
        UriPart part;
        bool pathStarted;
        bool isOpaque;
        int position;

        builder = StringBuilderCache.Acquire(16);
        // Parsing starts in Path because the scheme is only known once a colon is met.
        part = UriPart.Path;
        pathStarted = false;
        isOpaque = false;
        position = 0;

        while (position < uri.Length)
        {
          char current;

          current = uri[position];
          position++;

          // Once a separator appears, a later colon counts as part of the path, so "/a:b" yields
          // no scheme.
          if (!pathStarted && (current == '\\' || current == '/'))
          {
            pathStarted = true;
          }

          if (current == ':' && part == UriPart.Path && !pathStarted)
          {
            _scheme = builder.ToString();
            builder.Length = 0;
            pathStarted = true;
            // For the two schemes matched here, "?" and "#" are kept as literal characters instead
            // of splitting the query or fragment.
            isOpaque = _scheme.Matches(StringTable.Lookup(27255)) || _scheme.Matches(StringTable.Lookup(27185));

            continue;
          }

          // Comparing against the current part means each delimiter only moves forward; a "?"
          // inside the fragment stays literal text.
          if (current == '?' && part < UriPart.Query && !isOpaque)
          {
            this.SetPart(builder, part);
            part = UriPart.Query;

            continue;
          }

          if (current == '#' && part < UriPart.Fragment && !isOpaque)
          {
            this.SetPart(builder, part);
            part = UriPart.Fragment;

            continue;
          }

          builder.Append(current);
        }

        // Flushes whatever part was being read when the input ended.
        this.SetPart(builder, part);

        StringBuilderCache.Release(builder);
      }
    }

    /// <summary>
    /// Converts the value of the current <see cref="LinkCrawler"/> object to its equivalent string representation.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
    public override string ToString()
    {
      // Cached until a setter or Parse clears it.
      return _toStringCache ?? (_toStringCache = this.BuildUriString());
    }

    public System.Uri ToSystemUri()
    {
      System.Uri uri;
      string value;

      value = this.ToString();
      // Returns null instead of throwing when every part is empty.
      if (string.IsNullOrEmpty(value))
      {
        uri = null;
      }
      else
      {
        uri = UriHelpers.CreateUri(value);
      }

      return uri;
    }

    public bool TryCreateSystemUri(out System.Uri uri)
    {
      // Only absolute results succeed, so an unresolved relative reference returns false.
      return System.Uri.TryCreate(this.ToString(), UriKind.Absolute, out uri);
    }

    private void AuthorityToString(StringBuilder builder, System.Uri uri)
    {
      builder.Append("//");

      if (!string.IsNullOrEmpty(uri.UserInfo))
      {
        builder.Append(uri.UserInfo);
        builder.Append('@');
      }

      builder.Append(uri.Host);

      if (!uri.IsDefaultPort)
      {
        builder.Append(':');
        builder.Append(uri.Port);
      }
    }

    private string BuildUriString()
    {
      StringBuilder uriString;

      uriString = StringBuilderCache.Acquire(16);

      if (!string.IsNullOrEmpty(_scheme))
      {
        uriString.Append(_scheme);

        // Guards against a scheme already holding its colon, which avoids "http::".
        if (!_scheme.Contains(':'))
        {
          uriString.Append(':');
        }
      }

      uriString.Append(_path);

      if (!string.IsNullOrEmpty(_query))
      {
        uriString.Append('?');
        uriString.Append(_query);
      }

      if (!string.IsNullOrEmpty(_fragment))
      {
        uriString.Append('#');
        // Only the fragment is encoded on output; path and query are written exactly as stored.
        uriString.Append(WebEncoding.UrlEncode(_fragment));
      }

      return StringBuilderCache.ToStringAndRelease(uriString);
    }

    private void SetPart(StringBuilder builder, UriPart part)
    {
      // An empty builder leaves the part null, so "a?" gives a null query instead of an empty one.
      if (builder.Length != 0)
      {
        switch (part)
        {
          case UriPart.Path:
            _path = builder.ToString();
            break;

          case UriPart.Query:
            _query = builder.ToString();
            break;

          case UriPart.Fragment:
            _fragment = builder.ToString();
            break;
        }

        builder.Length = 0;
      }
    }

    #endregion

    #region Nested Types

    private enum UriPart
    {
      Scheme,
      Path,
      Query,
      Fragment
    }

    #endregion
  }
}
