/*
 * Splits a URL string into scheme, path, query and fragment, lets callers change each part, and
 * rebuilds the string on demand. Parse fills the fields with a single character scan;
 * ResolveAgainst turns a scheme-less result into an absolute one by copying scheme, authority and
 * path from a base or page Uri. ToString caches the rebuilt string in modified, and every change
 * to a part clears that cache, so ToUri and TryGetUri see current values.
 */
using System;
using System.Text;
using Cyotek;
using Cyotek.IO;

// ReSharper disable once CheckNamespace

namespace Cyotek.Web.Crawler
{
  internal class UrlBuilder
  {
    #region Constructors

    /// <summary>
    /// Parses url at once; a null or blank url leaves every component null.
    /// </summary>
    public UrlBuilder(string url) : this()
    {
      this.Parse(url);
    }

    public UrlBuilder()
    {
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Each setter here and below clears the cached string so the next ToString rebuilds it.
    /// </summary>
    public string Fragment
    {
      get => fragment;
      set
      {
        this.fragment = value;
        this.modified = null;
      }
    }

    public string Path
    {
      get => path;
      set
      {
        this.path = value;
        this.modified = null;
      }
    }

    public string Query
    {
      get => query;
      set
      {
        this.query = value;
        this.modified = null;
      }
    }

    public string Scheme
    {
      get => scheme;
      set
      {
        this.scheme = value;
        this.modified = null;
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Only a scheme-less URL is changed; one that already has a scheme is left as it is.
    /// </summary>
    public void ResolveAgainst(Uri baseUri, Uri pageUri)
    {
      if (!string.IsNullOrEmpty(scheme))
      {
        return;
      }

      // The scheme always comes from baseUri, even when authority and path below come from
      // pageUri.
      this.scheme = baseUri.Scheme;
      this.modified = null;

      Uri uri;
      StringBuilder pathBuilder;

      // An empty path, as in a query- or fragment-only reference, reuses the page's authority and
      // path; otherwise the relative path is appended to baseUri's.
      uri = string.IsNullOrEmpty(path) ? pageUri : baseUri;
      pathBuilder = StringBuilderCache.Acquire();

      // The stored path begins with the authority, so GetUrl later yields the scheme, a colon,
      // then this whole string.
      this.CopyAuthority(pathBuilder, uri);

      pathBuilder.Append(uri.AbsolutePath);

      if (!string.IsNullOrEmpty(path))
      {
        // When the base path already ends in a separator, one leading slash or backslash of path
        // is dropped so the separator isn't doubled; e.g. base path /dir/ and path /x give /dir/x.
        if (pathBuilder.Length > 0 && (pathBuilder[pathBuilder.Length - 1] == '\\' ||
                                       pathBuilder[pathBuilder.Length - 1] == '/'))
        {
          if (path[0] == '\\')
          {
            pathBuilder.Append(path, 1, path.Length - 1);
          }
          else if (path[0] == '/')
          {
            pathBuilder.Append(path, 1, path.Length - 1);
          }
          else
          {
            pathBuilder.Append(path);
          }
        }
        else
        {
          pathBuilder.Append(path);
        }
      }

      this.path = StringBuilderCache.ToStringAndRelease(pathBuilder);
    }

    /// <summary>
    /// Parses the specified URL to populate the components of the UrlBuilder class.
    /// </summary>
    /// <param name="url">The URL to be parsed.</param>
    public void Parse(string url)
    {
      UriPart state;
      StringBuilder componentBuilder;
      bool atLeastFirstSlash;
      bool ignoreDelimiters;
      int length;

      // Every component is reset first, so parsing fully replaces earlier values, even for a blank
      // url.
      this.fragment = null;
      this.modified = null;
      this.path = null;
      this.query = null;
      this.scheme = null;

      if (string.IsNullOrWhiteSpace(url))
      {
        return;
      }

      componentBuilder = StringBuilderCache.Acquire();
      state = UriPart.Path;
      atLeastFirstSlash = false;
      ignoreDelimiters = false;
      length = url.Length;

      for (int i = 0; i < length; i++)
      {
        char ch;

        ch = url[i];

        if (ch == '\\' || ch == '/')
        {
          atLeastFirstSlash = true;
        }

        // Only a colon seen before any slash or backslash, while still in the path, ends a scheme;
        // later colons, such as a port separator, stay in the path.
        if (ch == ':' && state == UriPart.Path && !atLeastFirstSlash)
        {
          this.scheme = componentBuilder.ToString();
          componentBuilder.Length = 0;
          atLeastFirstSlash = true;
          // For the two schemes compared here, '?' and '#' no longer split the URL and the rest
          // stays in the path.
          ignoreDelimiters = StringExtensions.Matches(this.scheme, ResourceStrings.ait(12475)) ||
                             StringExtensions.Matches(this.scheme, ResourceStrings.ait(12416));

          continue;
        }

        // Because of state < Query, a second '?' stays in the query and any '?' after '#' stays in
        // the fragment.
        if (ch == '?' && state < UriPart.Query && !ignoreDelimiters)
        {
          this.ParseComponent(componentBuilder, state);

          state = UriPart.Query;
          continue;
        }

        if (ch == '#' && state < UriPart.Fragment && !ignoreDelimiters)
        {
          this.ParseComponent(componentBuilder, state);

          state = UriPart.Fragment;
          continue;
        }

        componentBuilder.Append(ch);
      }

      // Flushes the last component; components that ended up empty leave their field null.
      this.ParseComponent(componentBuilder, state);

      StringBuilderCache.Release(componentBuilder);
    }

    /// <summary>
    /// Returns the cached string when present; the setters, Parse and ResolveAgainst clear it.
    /// </summary>
    public override string ToString()
    {
      if (this.modified is not null)
      {
        return this.modified;
      }

      this.modified = this.GetUrl();

      return this.modified;
    }

    public Uri ToUri()
    {
      string url = this.ToString();

      // An empty result gives null instead of a Uri.
      return string.IsNullOrEmpty(url) ? null : UriHelpers.CreateUri(url);
    }

    public bool TryGetUri(out Uri uri)
    {
      // Succeeds only for absolute URLs, so a relative path not yet resolved fails here.
      return Uri.TryCreate(this.ToString(), UriKind.Absolute, out uri);
    }

    #endregion

    #region Fields

    private string fragment;

    /// <summary>
    /// Cached result of GetUrl; null means it must be rebuilt.
    /// </summary>
    private string modified;

    private string path;

    private string query;

    private string scheme;

    #endregion

    #region Instance Methods

    /// <summary>
    /// Writes a fixed prefix, then user info with '@', the host, and ':port' only when the port
    /// isn't the scheme's default.
    /// </summary>
    private void CopyAuthority(StringBuilder pathBuilder, Uri uri)
    {
      pathBuilder.Append(ResourceStrings.ait(12318));

      if (!string.IsNullOrEmpty(uri.UserInfo))
      {
        pathBuilder.Append(uri.UserInfo);
        pathBuilder.Append('@');
      }

      pathBuilder.Append(uri.Host);

      if (!uri.IsDefaultPort)
      {
        pathBuilder.Append(':');
        pathBuilder.Append(uri.Port);
      }
    }

    private string GetUrl()
    {
      StringBuilder urlBuilder;

      urlBuilder = StringBuilderCache.Acquire();

      if (!string.IsNullOrEmpty(this.scheme))
      {
        urlBuilder.Append(this.scheme);

        // Adds the colon unless the scheme already contains one; Parse stores schemes without it.
        if (!this.scheme.Contains(':'))
        {
          urlBuilder.Append(':');
        }
      }

      urlBuilder.Append(this.path);

      if (!string.IsNullOrEmpty(this.query))
      {
        urlBuilder.Append('?');
        urlBuilder.Append(this.query);
      }

      if (!string.IsNullOrEmpty(this.fragment))
      {
        urlBuilder.Append('#');
        // Only the fragment is URL-encoded on output; path and query go out as stored.
        urlBuilder.Append(WebEncoding.UrlEncode(this.fragment));
      }

      return StringBuilderCache.ToStringAndRelease(urlBuilder);
    }

    private void ParseComponent(StringBuilder componentBuilder, UriPart state)
    {
      int length;

      length = componentBuilder.Length;

      // An empty builder leaves the field as it was, which is null after Parse's reset.
      if (length != 0)
      {
        switch (state)
        {
          case UriPart.Path:
            this.path = componentBuilder.ToString();
            break;

          case UriPart.Query:
            this.query = componentBuilder.ToString();
            break;

          case UriPart.Fragment:
            this.fragment = componentBuilder.ToString();
            break;
        }
      }

      componentBuilder.Length = 0;
    }

    /// <summary>
    /// Parse starts in Path and compares states by their order, so the member order matters.
    /// </summary>
    private enum UriPart
    {
      Start,

      Path,

      Query,

      Fragment
    }

    #endregion
  }
}
