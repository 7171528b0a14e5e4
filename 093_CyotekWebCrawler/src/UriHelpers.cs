using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web;
using Cyotek.IO;
using Path = Cyotek.IO.Path;

namespace Cyotek.Web.Crawler
{
  public static class UriHelpers
  {
    #region Constants

    public const char FragmentIdentifier = '#';

    public const int MaxUriLength = 65_519;

    public const char PathSeparator = '/';

    public const char QueryIdentifier = '?';

    #endregion


    #region Static Fields

    public static readonly char[] PathSeparatorChars = { PathSeparator };
    public static readonly char[] QuerySeparatorChars = { ';', '&' };

    #endregion

    #region Static Methods

    /// <summary>
    /// Shorthand for AddPrefix with the http scheme as the default.
    /// </summary>
    public static string AddPrefix(string uri)
    {
      return AddPrefix(uri, Uri.UriSchemeHttp);
    }

    public static string AddPrefix(string uri, string scheme)
    {
      if (!string.IsNullOrEmpty(uri) && !IsQualifiedUrl(uri))
      {
        uri = scheme + Uri.SchemeDelimiter + uri;
      }

      return uri;
    }

    /// <summary>
    /// The base string must parse as an absolute URI, or CreateUri throws before any combining
    /// happens.
    /// </summary>
    public static Uri CombineUri(string baseUri, string relativeUri)
    {
      return CombineUri(CreateUri(baseUri), relativeUri);
    }

    public static Uri CombineUri(Uri baseUri, string relativeUri)
    {
      Uri result;

      // An empty relative value or exactly "./" refers to the base itself, so the base is returned
      // as is.
      if (string.IsNullOrEmpty(relativeUri) || (relativeUri.Length == 2 && relativeUri[0] == '.' && relativeUri[1] == '/'))
      {
        return baseUri;
      }

      if (relativeUri.StartsWith(QueryIdentifier))
      {
        if (!string.IsNullOrEmpty(baseUri.Query))
        {
          baseUri = CreateUri(new DefaultPortlessUriBuilder(baseUri) { Query = string.Empty });
        }

        result = CreateUri(ToRawString(baseUri) + relativeUri);
      }
      else if (!Uri.TryCreate(baseUri, relativeUri, out result))
      {
        // base path is just to the document, don't use
        if (!baseUri.AbsoluteUri.EndsWith(PathSeparator))
        {
          // Reached only when Uri.TryCreate cannot resolve the pair; if the base does not end in
          // '/', it is cut back to its parent folder with the query cleared, so that the relative
          // text is appended to a folder rather than to a document.
          DefaultPortlessUriBuilder parentUri;

          parentUri = new DefaultPortlessUriBuilder(baseUri) { Query = string.Empty };

          // The trim applies only when the path holds more than one '/': "/blog/post.html" becomes
          // "/blog/", while "/post" has a single '/' and is kept whole.
          if (parentUri.Path.CountOf(PathSeparator) > 1)
          {
            parentUri.Path = parentUri.Path.Substring(0, parentUri.Path.LastIndexOf(PathSeparator) + 1);
          }

          baseUri = CreateUri(parentUri);
        }

        // Uri.ToString gives the unescaped form, and the relative text is joined to it by plain
        // string concatenation before CreateUri parses the result.
        var baseUriString = baseUri == null ? null : baseUri.ToString();
        result = CreateUri(baseUriString + relativeUri);
      }

      if (result == null)
      {
        throw new ArgumentException(string.Format(Resources.Exceptions_InvalidRelativePath, baseUri, relativeUri), nameof(relativeUri));
      }

      return result;
    }

    /// <summary>
    /// Never returns null: null input raises ArgumentNullException, while an empty string or text
    /// that is not an absolute URI raises ArgumentException with the offending value in the
    /// message.
    /// </summary>
    public static Uri CreateUri(string uriString)
    {
      if (uriString == null)
      {
        throw new ArgumentNullException(nameof(uriString));
      }

      if (uriString.Length == 0)
      {
        throw new ArgumentException(Resources.Exceptions_UriEmpty, nameof(uriString));
      }

      if (!Uri.TryCreate(uriString, UriKind.Absolute, out var result))
      {
        throw new ArgumentException(string.Format(Resources.Exceptions_InvalidUri, uriString), nameof(uriString));
      }

      return result;
    }

    /// <summary>
    /// UriBuilder.Uri throws when its parts cannot form a URI; that failure is rethrown as
    /// ArgumentException carrying the scheme, host, path, query and fragment, with the original
    /// exception kept as the inner exception.
    /// </summary>
    public static Uri CreateUri(UriBuilder builder)
    {
      try
      {
        return builder.Uri;
      }
      catch (Exception ex)
      {
        throw new ArgumentException(string.Format(Resources.Exceptions_UriCreationFailed, builder.Scheme, builder.Host, builder.Path, builder.Query, builder.Fragment), nameof(builder), ex);
      }
    }

    /// <summary>
    /// Unlike AddPrefix, this accepts any RFC-style scheme through HasScheme and leaves
    /// whitespace-only input alone; for example "localhost:8080" scans letters up to ':' at index
    /// 9, so it counts as having a scheme and is returned unchanged.
    /// </summary>
    public static string EnsureHttp(string value)
    {
      if (!string.IsNullOrWhiteSpace(value) && !HasScheme(value))
      {
        value = @"http://" + value;
      }

      return value;
    }

    /// <summary>
    /// Gets a query string with key and values encoded
    /// </summary>
    /// <param name="query"></param>
    /// <returns></returns>
    public static string GetEncodedQueryString(string query)
    {
      // Uses '=' and '&' as separators, writes a leading '?', and URL-encodes values but not keys.
      return GetEncodedQueryString(query, '=', '&', EncodeQueryStringOption.IncludeIdentifier | EncodeQueryStringOption.EncodeValues);
    }

    /// <summary>
    /// Gets a query string
    /// </summary>
    /// <param name="query"></param>
    /// <param name="valueSeparator">The key and value separating delimiter</param>
    /// <param name="pairSeparator">The pair separating delimiter</param>
    /// <param name="option"></param>
    /// <returns></returns>
    public static string GetEncodedQueryString(string query, char valueSeparator, char pairSeparator, EncodeQueryStringOption option)
    {
      NameValueCollection originalQueryString;
      int count;
      StringBuilder builder;

      // Sized from the query length as a first estimate; the pooled builder goes back to the cache
      // through GetStringAndRelease on the return line, so an early return would leave it
      // acquired.
      builder = StringBuilderCache.Acquire(query.Length);

      if ((option & EncodeQueryStringOption.IncludeIdentifier) == EncodeQueryStringOption.IncludeIdentifier)
      {
        builder.Append(QueryIdentifier);
      }

      // ParseQueryString decodes keys and values; a segment without '=' is stored under a null
      // key, so "x=1&flag" yields the keys "x" and null, and the result is "?x=1&flag".
      originalQueryString = HttpUtility.ParseQueryString(query);
      count = originalQueryString.Keys.Count;

      for (int i = 0; i < count; i++)
      {
        // Keys are written in their decoded form, so "a%20b=1" is written out as "a b=1", and only
        // the value passes through WebEncoding.UrlEncode when EncodeValues is set.
        var key = originalQueryString.Keys[i];
        var value = originalQueryString[key];

        if (!string.IsNullOrEmpty(key))
        {
          builder.Append(key);
          builder.Append(valueSeparator);
        }

        // A key with an empty value still gets its separator, giving "key=" with nothing after it.
        if (!string.IsNullOrEmpty(value))
        {
          builder.Append((option & EncodeQueryStringOption.EncodeValues) == EncodeQueryStringOption.EncodeValues
            ? WebEncoding.UrlEncode(value)
            : value);
        }

        // The pair separator goes only between pairs and never after the last one, and '\0' means
        // pairs are joined with nothing between them.
        if (i < count - 1 && pairSeparator != '\0')
        {
          builder.Append(pairSeparator);
        }
      }

      return StringBuilderCache.GetStringAndRelease(builder);
    }

    /// <summary>
    /// Gets the hierarchy level of this URL structure
    /// </summary>
    /// <param name="uri"></param>
    /// <returns></returns>
    public static int GetLevel(this Uri uri)
    {
      int result;

      // Counts every '/' in the path: "/blog/" gives 2 and "/" gives 1, while "/blog/post.html"
      // also gives 2 before the document adjustment below takes it to 1.
      result = uri.AbsolutePath.CountOf(PathSeparator);

      // most sites have documents, and we don't want them to count as part of the hierarchy
      if (IsDocument(uri))
      {
        result--;
      }

      return result;
    }

    /// <summary>
    /// Gets the name portion of the URL. e.g. if the path of the URI is /blog/downloads.html the name is downloads.html
    /// </summary>
    /// <param name="uri"></param>
    /// <returns></returns>
    public static string GetName(this Uri uri)
    {
      int lastIndexOf;
      int length;
      string result;
      string path;

      // Path.DirectorySeparators holds the characters searched for, so both '/' and '\' can end a
      // segment here.
      path = uri.AbsolutePath;
      lastIndexOf = path.LastIndexOfAny(Path.DirectorySeparators);
      length = path.Length;

      // if there is a trailing '/' or '\' it will be the final character
      if (lastIndexOf == length - 1 && lastIndexOf != 0)
      {
        // A trailing separator is dropped by searching again from the character before it and
        // shortening the length by one: "/blog/" finds the '/' at 0, and the name is "blog".
        lastIndexOf = path.LastIndexOfAny(Path.DirectorySeparators, lastIndexOf - 1);
        length--;
      }

      if (lastIndexOf != -1)
      {
        // The path "/" on its own has no name and yields null; "/blog/downloads.html" takes the
        // text after the '/' at index 5.
        if (lastIndexOf != 0 || length != 1)
        {
          result = path.Substring(lastIndexOf + 1, length - (lastIndexOf + 1));
        }
        else
        {
          result = null;
        }
      }
      else
      {
        result = null;
      }

      return result;
    }

    /// <summary>
    /// Only an http or https target can relate to the base; DNS hosts are tested in a fixed order
    /// (exact match, child, parent, sibling, then a case-insensitive match), so the first test that
    /// passes decides the result. IPv4 and IPv6 hosts can only be Same, and only when their host
    /// text is identical.
    /// </summary>
    public static HostRelationship GetRelationship(Uri baseUri, Uri uri, bool normalise)
    {
      HostRelationship relationship;

      if (IsHttpOrHttps(uri))
      {
        if (baseUri.HostNameType == UriHostNameType.Dns)
        {
          if (uri.HostNameType == UriHostNameType.Dns)
          {
            string baseHostName;
            string hostName;

            if (normalise)
            {
              baseHostName = baseUri.GetHost();
              hostName = uri.GetHost();
            }
            else
            {
              baseHostName = baseUri.Host;
              hostName = uri.Host;
            }

            if (string.Equals(baseHostName, hostName, StringComparison.Ordinal))
            {
              relationship = HostRelationship.Same;
            }
            else if (hostName.EndsWith(@"." + baseHostName))
            {
              relationship = HostRelationship.Child;
            }
            else if (baseHostName.EndsWith(@"." + hostName))
            {
              relationship = HostRelationship.Parent;
            }
            else if (IsSibling(baseHostName, hostName))
            {
              relationship = HostRelationship.Sibling;
            }
            else if (string.Equals(baseHostName, hostName, StringComparison.OrdinalIgnoreCase))
            {
              relationship = HostRelationship.Same;
            }
            else
            {
              relationship = HostRelationship.None;
            }
          }
          else
          {
            relationship = HostRelationship.None;
          }
        }
        else if (baseUri.HostNameType == UriHostNameType.IPv4)
        {
          relationship = uri.HostNameType == UriHostNameType.IPv4 && string.Equals(baseUri.Host, uri.Host, StringComparison.Ordinal)
            ? HostRelationship.Same
            : HostRelationship.None;
        }
        else if (baseUri.HostNameType == UriHostNameType.IPv6 && uri.HostNameType == UriHostNameType.IPv6)
        {
          relationship = string.Equals(baseUri.Host, uri.Host, StringComparison.Ordinal)
            ? HostRelationship.Same
            : HostRelationship.None;
        }
        else
        {
          relationship = HostRelationship.None;
        }
      }
      else
      {
        relationship = HostRelationship.None;
      }

      return relationship;
    }

    public static bool HasChildren(this Uri uri, ILinkInfoCollection links)
    {
      // The path and query are taken in escaped form so that they can be matched against each
      // link's AbsolutePath, which is also escaped.
      var url = uri.GetComponents(UriComponents.PathAndQuery, UriFormat.UriEscaped);
      return HasChildren(url, links);
    }

    /// <summary>
    /// True when some link's path lies beneath url, or when a link has the same path as url and
    /// carries a query string; the first such link stops the scan.
    /// </summary>
    public static bool HasChildren(string url, ILinkInfoCollection links)
    {
      string path;
      bool result;

      result = false;

      // ignore the final character if its a trailing slash
      int trailingSlash = url[url.Length - 1] == '/' ? url.Length - 1 : url.Length;

      foreach (LinkInfo linkInfo in links)
      {
        path = linkInfo.Uri.AbsolutePath;

        /*
          Because we are always dealing with trimmed paths,
          if the web page is http://www.domain.com/page/
          a child url would be http://www.domain.com/page/child/

          but because absolute URLs are now in use, there needs
          to be a check to ensure that the URL is truly longer

          this fixes a problem where www.domain.com/document would
          match www.domain.com/documents
        */

        if (path.Length > url.Length
           && path.StartsWith(url)
           && path[trailingSlash] == PathSeparator)
        {
          result = true;
          break;
        }

        /*
          pages will likely have links with a query string
          e.g. /home/aboutus?page=1 so in this case we want
          to ignore pages
        */

        if (!string.Equals(path, url) || (string.IsNullOrEmpty(linkInfo.Uri.Query)))
        {
          continue;
        }

        result = true;
        break;
      }

      return result;
    }

    /// <summary>
    /// IndexOfScheme returns the index of the last scheme character, so a one-letter prefix gives 0
    /// and fails: "c:\dir" has no scheme here, while "ftp:x" does.
    /// </summary>
    public static bool HasScheme(string value)
    {
      return IndexOfScheme(value) > 0;
    }

    public static bool IsAboveRoot(Uri baseUri, Uri relativeUri)
    {
      Uri parentUri;

      parentUri = RemoveDocument(baseUri);

      return string.Equals(baseUri.Host, relativeUri.Host, StringComparison.OrdinalIgnoreCase)
            && !relativeUri.AbsolutePath.StartsWith(parentUri.AbsolutePath, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Matches only the four characters "data" written either all lower case or all upper case; a
    /// mixed form such as "Data" gives false, and so does null.
    /// </summary>
    public static bool IsDataProtocol(string scheme)
    {
      bool result;

      result = false;

      if (scheme != null)
      {
        if (scheme.Length == 4)
        {
          switch (scheme[0])
          {
            case 'd':
              if (scheme[1] == 'a')
              {
                if (scheme[2] == 't')
                {
                  if (scheme[3] == 'a')
                  {
                    result = true;
                  }
                }
              }
              break;

            case 'D':
              if (scheme[1] == 'A')
              {
                if (scheme[2] == 'T')
                {
                  if (scheme[3] == 'A')
                  {
                    result = true;
                  }
                }
              }
              break;
          }
        }
      }

      return result;
    }

    public static bool IsDataUri(this Uri uri)
    {
      // Relative URIs have no Scheme to read, so they are rejected before the scheme test.
      return uri != null && uri.IsAbsoluteUri && IsDataProtocol(uri.Scheme);
    }

    /// <summary>
    /// Tests the raw text for a "data:" prefix, in all lower or all upper case, which lets data
    /// URLs be recognised without parsing them as URIs.
    /// </summary>
    public static bool IsDataUrl(string uri)
    {
      bool result;

      result = false;

      if (uri != null)
      {
        if (uri.Length >= 5)
        {
          switch (uri[0])
          {
            case 'd':
              if (uri[1] == 'a')
              {
                if (uri[2] == 't')
                {
                  if (uri[3] == 'a')
                  {
                    if (uri[4] == ':')
                    {
                      result = true;
                    }
                  }
                }
              }
              break;

            case 'D':
              if (uri[1] == 'A')
              {
                if (uri[2] == 'T')
                {
                  if (uri[3] == 'A')
                  {
                    if (uri[4] == ':')
                    {
                      result = true;
                    }
                  }
                }
              }
              break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Determines whether the specified URI represents a document.
    /// </summary>
    /// <param name="uri"></param>
    /// <returns>
    ///   <c>true</c> if the specified URI is document; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsDocument(this Uri uri)
    {
      string path;
      int dotPosition;
      bool hasDot;
      bool result;

      // The scan stops at the first '/' from the end, so only the last segment is examined:
      // "/a.b/c" is not a document, while "/file.tar.gz" and "/.hidden" are.
      path = uri.AbsolutePath;
      dotPosition = path.Length - 1;
      hasDot = false;

      // spin back from the end, if we hit a . before a / then there is a file involved
      while (dotPosition >= 0)
      {
        if (path[dotPosition] == UriHelpers.PathSeparator)
        {
          break;
        }

        if (path[dotPosition] == '.')
        {
          hasDot = true;
        }

        dotPosition--;
      }

      result = hasDot;

      return result;
    }

    /// <summary>
    /// Needs at least eight characters, one more than "mailto:" itself, so a bare "mailto:" is
    /// rejected; the prefix must be all lower or all upper case.
    /// </summary>
    public static bool IsEmailAddress(string uri)
    {
      bool result;

      result = false;

      if (uri != null)
      {
        if (uri.Length >= 8)
        {
          switch (uri[0])
          {
            case 'm':
              if (uri[1] == 'a')
              {
                if (uri[2] == 'i')
                {
                  if (uri[3] == 'l')
                  {
                    if (uri[4] == 't')
                    {
                      if (uri[5] == 'o')
                      {
                        if (uri[6] == ':')
                        {
                          result = true;
                        }
                      }
                    }
                  }
                }
              }

              break;

            case 'M':
              if (uri[1] == 'A')
              {
                if (uri[2] == 'I')
                {
                  if (uri[3] == 'L')
                  {
                    if (uri[4] == 'T')
                    {
                      if (uri[5] == 'O')
                      {
                        if (uri[6] == ':')
                        {
                          result = true;
                        }
                      }
                    }
                  }
                }
              }

              break;
          }
        }
      }

      return result;
    }

    public static bool IsExternalUri(this Uri uri, Uri baseUri)
    {
      return !uri.IsMatchingHost(baseUri);
    }

    public static bool IsHttp(this Uri uri)
    {
      return uri != null && uri.IsAbsoluteUri && IsHttp(uri.Scheme);
    }

    /// <summary>
    /// Accepts exactly "http" or any text starting with "http:"; "https" fails because its fifth
    /// character is 's', so scheme names and full URLs can both be passed.
    /// </summary>
    public static bool IsHttp(string value)
    {
      bool result;

      result = false;

      if (value != null)
      {
        if (value.Length >= 4)
        {
          switch (value[0])
          {
            case 'h':
              if (value[1] == 't')
              {
                if (value[2] == 't')
                {
                  if (value[3] == 'p')
                  {
                    if (value.Length == 4 || value[4] == ':')
                    {
                      result = true;
                    }
                  }
                }
              }
              break;

            case 'H':
              if (value[1] == 'T')
              {
                if (value[2] == 'T')
                {
                  if (value[3] == 'P')
                  {
                    if (value.Length == 4 || value[4] == ':')
                    {
                      result = true;
                    }
                  }
                }
              }
              break;
          }
        }
      }

      return result;
    }

    public static bool IsHttpOrHttps(this Uri uri)
    {
      return uri != null && uri.IsAbsoluteUri && IsHttpOrHttps(uri.Scheme);
    }

    /// <summary>
    /// Both tests read the same string, so any text accepted by either one passes.
    /// </summary>
    public static bool IsHttpOrHttps(string value)
    {
      return IsHttp(value) || IsHttps(value);
    }

    public static bool IsHttps(this Uri uri)
    {
      return uri != null && uri.IsAbsoluteUri && IsHttps(uri.Scheme);
    }

    /// <summary>
    /// Accepts exactly "https" or text starting with "https:", in all lower or all upper case.
    /// </summary>
    public static bool IsHttps(string value)
    {
      bool result;

      result = false;

      if (value != null)
      {
        if (value.Length >= 5)
        {
          switch (value[0])
          {
            case 'h':
              if (value[1] == 't')
              {
                if (value[2] == 't')
                {
                  if (value[3] == 'p')
                  {
                    if (value[4] == 's')
                    {
                      if (value.Length == 5 || value[5] == ':')
                      {
                        result = true;
                      }
                    }
                  }
                }
              }
              break;

            case 'H':
              if (value[1] == 'T')
              {
                if (value[2] == 'T')
                {
                  if (value[3] == 'P')
                  {
                    if (value[4] == 'S')
                    {
                      if (value.Length == 5 || value[5] == ':')
                      {
                        result = true;
                      }
                    }
                  }
                }
              }
              break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Eleven characters is the length of "javascript:" itself, so a bare prefix with nothing after
    /// it still counts.
    /// </summary>
    public static bool IsJavaScriptStatement(string value)
    {
      bool result;

      result = false;

      if (value != null)
      {
        if (value.Length >= 11)
        {
          switch (value[0])
          {
            case 'j':
              if (value[1] == 'a')
              {
                if (value[2] == 'v')
                {
                  if (value[3] == 'a')
                  {
                    if (value[4] == 's')
                    {
                      if (value[5] == 'c')
                      {
                        if (value[6] == 'r')
                        {
                          if (value[7] == 'i')
                          {
                            if (value[8] == 'p')
                            {
                              if (value[9] == 't')
                              {
                                if (value[10] == ':')
                                {
                                  result = true;
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
              break;
            case 'J':
              if (value[1] == 'A')
              {
                if (value[2] == 'V')
                {
                  if (value[3] == 'A')
                  {
                    if (value[4] == 'S')
                    {
                      if (value[5] == 'C')
                      {
                        if (value[6] == 'R')
                        {
                          if (value[7] == 'I')
                          {
                            if (value[8] == 'P')
                            {
                              if (value[9] == 'T')
                              {
                                if (value[10] == ':')
                                {
                                  result = true;
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
              break;
          }
        }
      }

      return result;
    }

    public static bool IsMatchingHost(this Uri uri, Uri secondUri)
    {
      var baseHost = uri.GetPrefixedHost();
      var host = secondUri.GetPrefixedHost();
      var result = baseHost.Equals(host, StringComparison.OrdinalIgnoreCase);

      return result;
    }

    /// <summary>
    /// The first three letters may each be upper or lower case, but the dot is required, so "www"
    /// alone or "wwwx.com" is not prefixed.
    /// </summary>
    public static bool IsPrefixed(this Uri uri)
    {
      string host;

      host = uri.Host;

      return host.Length >= 4
             && (host[0] == 'w' || host[0] == 'W')
             && (host[1] == 'w' || host[1] == 'W')
             && (host[2] == 'w' || host[2] == 'W')
             && host[3] == '.';
    }

    public static bool IsQualifiedUrl(string originalUri)
    {
      bool result;

      result = false;

      // Text starting with '/' or '\' is always treated as relative, whatever follows it.
      if (!string.IsNullOrEmpty(originalUri) && (originalUri[0] != '/') && (originalUri[0] != '\\'))
      {
        string uri;
        int firstDelimiterIndex;
        int colonIndex;

        uri = originalUri;
        colonIndex = originalUri.IndexOf(Uri.SchemeDelimiter, StringComparison.Ordinal);
        firstDelimiterIndex = uri.IndexOfAny(Path.DirectorySeparators);

        if (colonIndex != -1 && firstDelimiterIndex == -1)
        {
          result = true;
        }
        else if (colonIndex != -1 && firstDelimiterIndex > colonIndex)
        {
          result = true;
        }
        // special case to treat mailto: uri's as qualified
        else if (IsEmailAddress(uri))
        {
          result = true;
        }
        // special case to treat data: uri's as qualified
        else if (IsDataUrl(uri))
        {
          result = true;
        }
      }

      return result;
    }

    public static bool IsSiblingDomain(Uri baseUri, Uri uri)
    {
      var result = false;

      var hostName = baseUri.Host;
      var remoteName = uri.Host;
      if (baseUri.HostNameType == UriHostNameType.Dns)
      {
        if (uri.HostNameType == UriHostNameType.Dns)
        {
          if (!string.Equals(hostName, remoteName, StringComparison.OrdinalIgnoreCase))
          {
            if (hostName.Length > 0)
            {
              if (IsPrefixed(baseUri))
              {
                hostName = hostName.Substring(4);
              }

              if (IsPrefixed(uri))
              {
                remoteName = remoteName.Substring(4);
              }

              result = IsSibling(hostName, remoteName);
            }
          }
        }
      }

      return result;
    }

    public static bool IsSubDomain(Uri baseUri, Uri uri)
    {
      string remoteHostName, hostName;
      var result = false;

      if (baseUri.HostNameType == UriHostNameType.Dns)
      {
        if (uri.HostNameType == UriHostNameType.Dns)
        {
          hostName = GetHost(baseUri);
          remoteHostName = GetHost(uri);

          if (!String.Equals(hostName, remoteHostName, StringComparison.OrdinalIgnoreCase))
          {
            result = remoteHostName.EndsWith(@"." + hostName);
          }
        }
      }

      return result;
    }

    public static bool IsUsingDefaultDocument(this Uri uri, IEnumerable<string> documents)
    {
      bool result;
      string path = uri.AbsolutePath;

      if (path.EndsWith(@"/"))
      {
        string lastComponent;

        lastComponent = path.Substring(path.LastIndexOf('/'));
        result = !lastComponent.Contains('.') || documents.Contains(lastComponent, StringComparer.InvariantCultureIgnoreCase);
      }
      else
      {
        result = true;
      }

      return result;
    }

    /// <summary>
    /// Reading Host is the validity probe; only UriFormatException is turned into false, and any
    /// other exception reaches the caller.
    /// </summary>
    public static bool IsValid(this Uri uri)
    {
      try
      {
        var x = uri.Host;
        return true;
      }
      catch (UriFormatException)
      {
        return false;
      }
    }

    /// <summary>
    /// Parses without throwing and accepts only absolute URIs; null input gives false.
    /// </summary>
    public static bool IsValidUri(string uri)
    {
      return Uri.TryCreate(uri, UriKind.Absolute, out _);
    }

    /// <summary>
    /// The receiver is the target and baseUri the reference, the reverse of GetRelationship's
    /// argument order, and host names are normalised by default.
    /// </summary>
    public static HostRelationship RelationshipTo(this Uri uri, Uri baseUri)
    {
      return GetRelationship(baseUri, uri, true);
    }

    public static HostRelationship RelationshipTo(this Uri uri, Uri baseUri, bool normalise)
    {
      return GetRelationship(baseUri, uri, normalise);
    }

    /// <summary>
    /// Trims the path only when it ends in "/" plus one of the given names, with the first match
    /// winning: "/blog/index.html" with "index.html" in the list becomes "/blog/". A document URI
    /// is rebuilt through the builder even when no name matches.
    /// </summary>
    public static Uri RemoveDocument(this Uri uri, IEnumerable<string> documents)
    {
      if (IsDocument(uri))
      {
        DefaultPortlessUriBuilder builder;

        builder = new DefaultPortlessUriBuilder(uri);

        foreach (var document in documents)
        {

          if (!builder.Path.EndsWith(@"/" + document))
          {
            continue;
          }

          builder.Path = builder.Path.Substring(0, builder.Path.LastIndexOf('/') + 1);
          break;
        }

        uri = CreateUri(builder);
      }

      return uri;
    }

    /// <summary>
    /// Drops whatever follows the last '/' whenever IsDocument finds a dot in that segment, so
    /// "/blog/post.html" becomes "/blog/".
    /// </summary>
    public static Uri RemoveDocument(this Uri uri)
    {
      if (IsDocument(uri))
      {
        DefaultPortlessUriBuilder builder;

        builder = new DefaultPortlessUriBuilder(uri);

        builder.Path = builder.Path.Substring(0, builder.Path.LastIndexOf('/') + 1);

        uri = CreateUri(builder);
      }

      return uri;
    }

    /// <summary>
    /// Creates a URI from the specified string, using the HTTP scheme
    /// if the string does not specify one.
    /// </summary>
    /// <param name="uriString"></param>
    /// <returns></returns>
    public static Uri SafeCreateHttpUri(string uriString)
    {
      return SafeCreateUri(uriString, Uri.UriSchemeHttp);
    }

    /// <summary>
    /// Same as SafeCreateHttpUri but fills in https when the text has no scheme.
    /// </summary>
    public static Uri SafeCreateHttpsUri(string uriString)
    {
      return SafeCreateUri(uriString, @"https");
    }

    public static Uri SafeCreateUri(string uriString, string scheme)
    {
      Uri result;

      // Text that already parses as an absolute URI is used directly; only when that fails does
      // UrlBuilder parse it, gaining the given scheme if its own is empty.
      if (!Uri.TryCreate(uriString, UriKind.Absolute, out result))
      {
        var baseUri = new UrlBuilder(uriString);

        // tweak the scheme if its missing one
        if (string.IsNullOrEmpty(baseUri.Scheme))
        {
          baseUri.Scheme = scheme;
        }

        baseUri.TryGetUri(out result);
      }

      return result;
    }

    /// <summary>
    /// Converts a URL to something that can be used as a filename or directory name
    /// </summary>
    /// <param name="uri"></param>
    /// <returns></returns>
    public static string ToPathName(this Uri uri)
    {
      // The query is cleared before the text is built, so two URLs that differ only in their query
      // map to the same name.
      var builder = new DefaultPortlessUriBuilder(uri) { Query = string.Empty };
      string result;

      result = builder.ToString();

      if (result.EndsWith(@"/"))
      {
        result = result.Substring(0, result.Length - 1);
      }

      result = result.Replace(@"/", @"_");
      result = result.Replace(@":", @"_");

      while (result.Contains(@"__"))
      {
        result = result.Replace(@"__", @"_");
      }

      return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static string ToRawString(this Uri uri)
    {
      // OriginalString is the text the Uri was created from, not its canonical form, so
      // concatenating onto it keeps the caller's spelling.
      return uri.OriginalString;
    }

    public static bool TryCreateUri(string uriString, out Uri uri)
    {
      // Uses the http scheme for text that has none.
      return TryCreateUri(uriString, Uri.UriSchemeHttp, out uri);
    }

    public static bool TryCreateUri(string uriString, string scheme, out Uri uri)
    {
      // Any exception raised while creating the URI is caught and reported as false with a null
      // result.
      try
      {
        uri = SafeCreateUri(uriString, scheme);
      }
      catch
      {
        uri = null;
      }

      return uri != null;
    }

    private static bool IsPrefixed(string host)
    {
      return host.Length >= 4
             && (host[0] == 'w' || host[0] == 'W')
             && (host[1] == 'w' || host[1] == 'W')
             && (host[2] == 'w' || host[2] == 'W')
             && host[3] == '.';
    }

    private static bool IsSibling(string hostName, string remoteName)
    {
      string b1;
      bool result;
      int segements1, segments2;

      // Only hosts with the same number of dots are compared further.
      segements1 = hostName.CountOf('.');
      segments2 = remoteName.CountOf('.');

      if (segements1 == segments2)
      {
        int end1, end2;
        StringBuilder builder;

        end1 = remoteName.Length;
        end2 = hostName.Length;

        builder = StringBuilderCache.Acquire(Math.Max(end1, end2));

        // Walks both names from their ends while the characters match, collecting the shared
        // suffix in reverse; for "a.example.com" and "b.example.com" the builder ends up holding
        // ".example.com" backwards.
        while (end1 > 0 && end2 > 0)
        {
          char edit2, edit1;

          end1--;
          end2--;

          edit1 = remoteName[end1];
          edit2 = hostName[end2];

          if (edit1 != edit2)
          {
            break;
          }

          builder.Append(edit1);
        }

        // b1 is the part of remoteName in front of the shared suffix; the builder's length equals
        // the suffix length even though its text is reversed.
        b1 = remoteName.Substring(0, remoteName.Length - builder.Length);

        // Besides the shared suffix holding more than one dot and a non-empty b1, b1 must not
        // match the lowercase host-label pattern passed to Matches.
        result = builder.CountOf('.') > 1
                 && b1.Length > 0
                 && !b1.Matches(@"^([a-z0-9]|[a-z0-9][a-z0-9\-]{0,61}[a-z0-9])(\.([a-z0-9]|[a-z0-9][a-z0-9\-]{0,61}[a-z0-9]))*$");
      }
      else
      {
        result = false;
      }

      return result;
    }

    private static string GetHost(this Uri uri)
    {
      string result;

      // Host throws UriFormatException for some malformed URIs; that case yields an empty string
      // rather than an error.
      try
      {
        result = uri.Host;

        if (IsPrefixed(result))
        {
          result = result.Substring(4);
        }
      }
      catch (UriFormatException)
      {
        result = string.Empty;
      }

      return result;
    }

    private static string GetPrefixedHost(this Uri uri)
    {
      string result;

      try
      {
        result = uri.Host;

        if (!IsPrefixed(result))
        {
          result = $"www.{result}";
        }
      }
      catch (UriFormatException)
      {
        result = string.Empty;
      }

      return result;
    }

    /// <summary>
    /// Determines whether the string is a valid scheme and returns its index
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    /// <remarks>
    /// https://tools.ietf.org/html/rfc3986#section-3.1
    ///   scheme      = ALPHA *( ALPHA / DIGIT / "+" / "-" / "." )
    /// </remarks>
    private static int IndexOfScheme(string value)
    {
      int result;

      result = 0;

      if (value != null)
      {
        int length;
        char c;

        length = value.Length;

        if (length > 1 && CharClassifier.IsLetter(value[0]))
        {
          int index;

          index = 1;

          while (index < length)
          {
            c = value[index];

            if (c == ':')
            {
              result = index - 1;
              break;
            }

            // Scanning stops at the first character outside letters, digits, '+', '-' and '.', so
            // "a b:c" returns 0 before its ':' is reached.
            if (!CharClassifier.IsAlphanumeric(c) && c != '+' && c != '-' && c != '.')
            {
              result = 0;
              break;
            }

            index++;
          }
        }
      }

      return result;
    }

    #endregion
  }
}
