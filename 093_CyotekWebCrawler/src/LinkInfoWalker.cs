using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using Cyotek.Collections;
using Cyotek.Web.Crawler.Dom;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  ///  Provides functionality to walk LinkInfo relationships.
  /// </summary>
  public class LinkInfoWalker
  {
    #region Fields

    private readonly ILinkInfoCollection _links;

    /// <summary>
    /// Maps each URI given to NormalizeUri to its normalized form. Entries are only added, so this
    /// grows with every distinct URI walked by this instance.
    /// </summary>
    private readonly Dictionary<Uri, Uri> _cache;

    #endregion

    #region Constructors

    /// <summary>
    ///  Initializes a new instance of the <see cref="LinkInfoWalker"/> class.
    /// </summary>
    /// <param name="links">The links.</param>
    public LinkInfoWalker(ILinkInfoCollection links)
    {
      _cache = new Dictionary<Uri, Uri>();
      _links = links;
    }

    #endregion

    #region Methods

    /// <summary>
    ///  Returns a collection of links that are the children of the specified root.
    /// </summary>
    /// <param name="root">The root.</param>
    /// <returns>A new collection of LinkInfoWalkerItems which represent the direct children of the specified root URI.</returns>
    [Pure]
    [SuppressMessage("Globalization", "CA1062:Validate arguments of public methods", Justification = "<Pending>")]
    public IEnumerable<LinkInfoWalkerItem> WalkChildren(Uri root)
    {
      return this.WalkChildren(root, LinkInfoWalkerOption.None);
    }

    /// <summary>
    ///  Returns a collection of links that are the children of the specified root.
    /// </summary>
    /// <param name="root">The root.</param>
    /// <param name="options">The options.</param>
    /// <returns>A new collection of LinkInfoWalkerItems which represent the direct children of the specified root URI.</returns>
    [Pure]
    [SuppressMessage("Globalization", "CA1062:Validate arguments of public methods", Justification = "<Pending>")]
    public IEnumerable<LinkInfoWalkerItem> WalkChildren(Uri root, LinkInfoWalkerOption options)
    {
      return this.WalkChildren(root, options, e => true);
    }

    /// <summary>
    ///  Returns a collection of links that are the children of the specified root.
    /// </summary>
    /// <param name="root">The root.</param>
    /// <param name="match">The match.</param>
    /// <returns>A new collection of LinkInfoWalkerItems which represent the direct children of the specified root URI.</returns>
    [Pure]
    public IEnumerable<LinkInfoWalkerItem> WalkChildren(Uri root, Predicate<LinkInfo> match)
    {
      return this.WalkChildren(root, LinkInfoWalkerOption.None, match);
    }

    /// <summary>
    ///  Returns a collection of links that are the children of the specified root.
    /// </summary>
    /// <param name="root">The root.</param>
    /// <param name="options">The options.</param>
    /// <param name="match">The match.</param>
    /// <returns>A new collection of LinkInfoWalkerItems which represent the direct children of the specified root URI.</returns>
    [Pure]
    [SuppressMessage("Globalization", "CA1062:Validate arguments of public methods", Justification = "<Pending>")]
    public IEnumerable<LinkInfoWalkerItem> WalkChildren(Uri root, LinkInfoWalkerOption options, Predicate<LinkInfo> match)
    {
      IEnumerable<LinkInfoWalkerItem> result;

      // These checks run at call time rather than on enumeration, because the method builds and
      // returns a list instead of yielding.
      if (root is null)
      {
        throw new ArgumentNullException(nameof(root));
      }

      if (match is null)
      {
        throw new ArgumentNullException(nameof(match));
      }

      bool hasChildren = UriHelpers.HasChildren(root, this._links);
      if (hasChildren)
      {
        List<LinkInfoWalkerItem> children = [];
        Uri adjustedUriValue = this.NormalizeUri(root);
        string uriPath = root.AbsolutePath;
        string uriBaseValue = root.GetLeftPart(UriPartial.Path);
        // This is the index in a candidate path of the character that must follow the root path.
        // For root "/docs" it is 5, the character after the path; for "/docs/" it is also 5, the
        // trailing slash itself.
        int uriPathEnd = uriPath[uriPath.Length - 1] != '/' ? uriPath.Length : uriPath.Length - 1;
        int level = UriHelpers.GetLevel(root);

        // go through all, find all direct children
        using (IEnumerator<LinkInfo> enumerator = this._links.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            LinkInfo current = enumerator.Current;
            string uriValue;

            if (UriHelpers.RelationshipTo(current.Uri, root, normalise: false) != HostRelationship.Same)
            {
              continue; // different host
            }

            // Besides skipping shorter paths early, this keeps the uriPathEnd lookup below in
            // range: any longer path reaches past that index.
            if (current.Uri.AbsolutePath.Length < uriPath.Length)
            {
              continue; // shorter path
            }

            if (!current.Uri.AbsolutePath.StartsWith(uriPath, StringComparison.OrdinalIgnoreCase))
            {
              continue; // differing path
            }

            uriValue = current.Uri.AbsolutePath;
            // This rejects paths that only share a prefix, such as "/docsx" under root "/docs".
            if (uriValue.Length != uriPath.Length && uriValue[uriPathEnd] != '/' && uriValue[uriPathEnd] != '?')
            {
              continue; // not a matching path
            }

            if (!match(current))
            {
              continue; // some other filter
            }

            // Links at the root's level are added once per OriginalString. HasChildren is looked
            // up only when the link does not normalize to the root itself.
            if (current.Level == level && children.FindIndex(e => e.Uri.Matches(current.Uri.OriginalString)) == -1)
            {
              // the link is a top level item, add those in as is, no analysis required
              LinkInfoWalkerItem item = new()
              {
                HasChildren = this.NormalizeUri(current.Uri) != adjustedUriValue ? UriHelpers.HasChildren(current.Uri, this._links) : false,
                Link = current,
                Uri = current.Uri.OriginalString,
                Name = UriHelpers.GetName(current.Uri)
              };

              children.Add(item);
            }
            else if ((uriValue.Length - uriPath.Length) > 0)
            {
              // the link is relative to the root, reduce it down to the the child path
              string uriFragment = uriValue.Substring(uriPath.Length);
              string uri;

              // look for additional child paths
              int fragmentEnd = uriFragment.IndexOf('/', uriFragment[0] == '/' ? 1 : 0);
              if (fragmentEnd != -1)
              {
                // e.g. root is /globalassets/, link is /globalassets/sweden/tools, global child should be /globalassets/sweden
                uriFragment = uriFragment.Substring(0, fragmentEnd);
              }

              uri = uriBaseValue + uriFragment;
              // There is at most one item per reduced child address, as judged by Matches.
              bool found = children.FindIndex(e => e.Uri.Matches(uri)) != -1;

              if (!found)
              {
                // there is no child already added that matches this root
                // see if the root already exists as an actual link
                this._links.TryGetValue(new Uri(uri), out LinkInfo link);

                int queryStart = uriFragment.IndexOf('?'); // remove query strings and simply match part

                LinkInfoWalkerItem item = new()
                {
                  HasChildren = UriHelpers.HasChildren(uriPath + (queryStart == -1 ? uriFragment : uriFragment.Substring(0, queryStart)), this._links),
                  Link = link,
                  Uri = uri,
                  Name = uriFragment
                };

                children.Add(item);
              }
            }
          }
        } // end loop

        if ((options & LinkInfoWalkerOption.Sort) != 0 && children.Count > 0)
        {
          children.Sort();
        }

        result = children;
      }
      else
      {
        // The no-children case returns a shared empty instance; otherwise each call returns a new
        // list.
        result = EmptyArray<LinkInfoWalkerItem>.Empty;
      }

      return result;
    }

    private Uri NormalizeUri(Uri e)
    {
      if (!this._cache.TryGetValue(e, out Uri result))
      {
        // Only URIs with a trailing slash or a query are rebuilt, dropping the query and trimming
        // trailing separators, so "/docs/?x=1" and "/docs" normalize alike; all others map to
        // themselves.
        if (e.AbsolutePath.EndsWith('/') || !string.IsNullOrEmpty(e.Query))
        {
          DefaultPortlessUriBuilder builder = new(e)
          {
            Query = string.Empty
          };

          builder.Path = builder.Path.TrimEndingDirectorySeparatorCharacters();
          result = builder.Uri;
        }
        else
        {
          result = e;
        }

        this._cache.Add(e, result);
      }

      return result;
    }

    #endregion
  }
}
