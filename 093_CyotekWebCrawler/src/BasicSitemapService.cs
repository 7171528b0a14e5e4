/*
 * Builds a tree of Folder and Page objects from a crawler project's link map. Build validates the
 * project URI and stores the project and root in fields that the protected helpers read, so those
 * helpers only work once Build has started. It locks project updates, drops external links,
 * optionally reapplies exclude rules, then calls CreatePage for each remaining link, which splits
 * the path relative to the base URI into folder segments. Finally it recursively sorts every
 * folder's pages and subfolders by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cyotek.Web.Crawler
{
  public class BasicSitemapService : ISitemapService<Folder>
  {
    #region Fields

    private Folder _root;

    private WebCrawlerProject _project;

    #endregion

    #region Properties

    protected WebCrawlerProject Project => _project;

    #endregion

    #region Instance Methods

    public Folder Build(WebCrawlerProject project)
    {
      return this.Build(project, SitemapServiceBuildOptions.None);
    }

    /// <summary>
    /// Returns the folder's existing page when one has the same name, so later duplicates are
    /// dropped. Otherwise it copies metadata from the link map entry. When the URI counts as using
    /// a default document, the first default document name is appended to the page URI text.
    /// </summary>
    protected virtual Page CreateAndAddPage(Folder folder, Uri uri, string originalUri)
    {
      string pageName;
      string defaultDocumentUri;

      if (_project.DefaultDocuments.Any())
      {
        if (!UriHelpers.IsUsingDefaultDocument(uri, _project.DefaultDocuments))
        {
          pageName = this.GetPageName(uri);
          defaultDocumentUri = string.Empty;
        }
        else
        {
          pageName = this.GetPageName(uri);
          defaultDocumentUri = _project.DefaultDocuments.First();
        }
      }
      else
      {
        pageName = this.GetPageName(uri);
        defaultDocumentUri = string.Empty;
      }

      if (!folder.Pages.TryGetValue(pageName, out Page page))
      {
        LinkInfo info;

        // The original string, recreated as a Uri, is the key used to find the crawl record.
        info = _project.LinkMap[UriHelpers.CreateUri(originalUri)];

        page = new Page(uri?.ToString() + defaultDocumentUri, pageName)
        {
          LocalFileName = info.LocalFileName,
          OriginalUri = originalUri,
          Title = info.DocumentTitle,
          ContentType = info.ContentType,
          Description = info.Description,
          LastModified = info.LastModified,
          OutOfDate = info.IsNewOrUpdated,
          IsExcluded = info.Excluded,
          IsMissing = info.IsMissing,
        };

        folder.Pages.Add(page);
      }

      return page;
    }

    protected virtual Page CreatePage(Uri uri)
    {
      Folder parent;

      if (this.Project.IsExternalUri(uri))
      {
        throw new InvalidOperationException("External Uris are not supported by the sitemap builder.");
      }

      parent = _root;

      Page page = null;

      string[] bits = this.GetUriParts(uri);

      string original = uri.OriginalString;
      Uri baseUri;

      uri = this.GetPageUri(uri, out baseUri);

      if (uri.AbsolutePath.Equals(baseUri.AbsolutePath, StringComparison.CurrentCultureIgnoreCase))
      {
        page = this.CreateAndAddPage(parent, uri, original);
      }
      else
      {
        // If bits is empty, no page is created and null is returned.
        for (int i = 0; i < bits.Length; i++)
        {
          if (!parent.Folders.TryGetValue(bits[i], out var temp))
          {
            // The parent's URI with its document removed and a trailing slash ensured, then the
            // segment appended.
            Uri folderUri = UriHelpers.CombineUri(UriHelpers.ToRawString(UriHelpers.RemoveDocument(UriHelpers.CreateUri(parent.Uri))).AppendIfMissing('/'), bits[i]);

            temp = new Folder(folderUri, folderUri, bits[i]);

            parent.Folders.Add(temp);
          }

          if (i == bits.Length - 1)
          {
            page = this.CreateAndAddPage(temp, uri, original);
          }

          parent = temp;
        }
      }

      return page;
    }

    /// <summary>
    /// Takes the text after the last '/', or the first default document name when the URI uses one,
    /// then appends the query. For example, "/docs/guide.html?p=2" gives "guide.html?p=2".
    /// </summary>
    protected virtual string GetPageName(Uri uri)
    {
      string result;

      if (_project.DefaultDocuments.Any())
      {
        if (!UriHelpers.IsUsingDefaultDocument(uri, _project.DefaultDocuments))
        {
          string path;
          int pos;

          path = uri.AbsolutePath;
          pos = path.LastIndexOf('/');
          result = pos != -1 ? path.Substring(pos + 1) : path;
        }
        else
        {
          result = _project.DefaultDocuments.First();
        }
      }
      else
      {
        string path;
        int pos;

        path = uri.AbsolutePath;
        pos = path.LastIndexOf('/');
        result = pos != -1 ? path.Substring(pos + 1) : path;
      }

      if (!string.IsNullOrEmpty(uri.Query))
      {
        result += uri.Query;
      }

      return result;
    }

    protected virtual Uri GetPageUri(Uri uri, out Uri baseUri)
    {
      Uri basisUri;

      basisUri = _project.GetBaseUri();

      if (!UriHelpers.IsUsingDefaultDocument(basisUri, _project.DefaultDocuments))
      {
        string names;

        names = this.Project.Uri.Substring(0, this.Project.Uri.LastIndexOf('/') + 1);

        basisUri = UriHelpers.CreateUri(names);
      }

      baseUri = basisUri;

      return uri;
    }

    protected Uri GetPageUri(Uri uri)
    {
      return this.GetPageUri(uri, out _);
    }

    /// <summary>
    /// The path is taken relative to the base when it is longer and on the same host. Example with
    /// base "/docs/" and "/docs/a/b.html?x=1": the substring "a/b.html" splits to ["a","b.html"],
    /// and the encoded query is appended to "b.html".
    /// </summary>
    protected virtual string[] GetUriParts(Uri uri)
    {
      string query = null;
      string[] result;
      Uri parentUri;

      uri = this.GetPageUri(uri, out parentUri);

      if (uri.AbsolutePath.Length > parentUri.AbsolutePath.Length && UriHelpers.IsMatchingHost(uri, parentUri))
      {
        result = uri.AbsolutePath.Substring(parentUri.AbsolutePath.Length).Split(UriHelpers.PathSeparatorChars, StringSplitOptions.RemoveEmptyEntries);
      }
      else
      {
        result = uri.AbsolutePath.Split(UriHelpers.PathSeparatorChars, StringSplitOptions.RemoveEmptyEntries);
      }

      if (!string.IsNullOrEmpty(uri.Query))
      {
        int offset;

        query = UriHelpers.GetEncodedQueryString(uri.Query);

        if (result.Length == 0)
        {
          // The single element starts null, so appending gives just the query.
          result = new string[1];
          offset = 0;
        }
        else
        {
          offset = result.Length - 1;
        }

        result[offset] += query;
      }

      return result;
    }

    /// <summary>
    /// Marks links that match Exclude rules. It also restores links that were previously excluded,
    /// no longer match, and have a content type.
    /// </summary>
    private void FilterExcludedItems(WebCrawlerProject project, IReadOnlyList<LinkInfo> links)
    {
      RuleCollection rules;

      rules = project.Rules;

      for (int i = 0; i < links.Count; i++)
      {
        LinkInfo info;

        info = links[i];

        if (rules.IsMatchFor(info.Uri, RuleOption.Exclude))
        {
          info.SkipReason = SkipReason.Excluded;
        }
        else if (info.SkipReason == SkipReason.Excluded && !string.IsNullOrEmpty(info.ContentType))
        {
          info.SkipReason = SkipReason.None;
          info.Excluded = false;
        }
      }
    }

    private void PopulateSitemap(Folder node)
    {
      this.AddPages(node);
      this.AddFolders(node);
    }

    /// <summary>
    /// Each child is populated before sorting, so the whole subtree is sorted. The collection is
    /// rebuilt in the order of List.Sort's default string comparison.
    /// </summary>
    private void AddFolders(Folder node)
    {
      FolderCollection folders;
      FolderCollection sortedFolders;
      List<string> names;

      folders = node.Folders;
      sortedFolders = new FolderCollection(node);
      names = new List<string>();

      foreach (Folder folder in folders)
      {
        names.Add(folder.Name);

        this.PopulateSitemap(folder);
      }

      names.Sort();

      foreach (string name in names)
      {
        sortedFolders.Add(folders[name]);
      }

      node.Folders = sortedFolders;
    }

    private void AddPages(Folder node)
    {
      PageCollection pages;
      PageCollection sortedPages;
      List<string> names;

      pages = node.Pages;
      names = new List<string>();
      sortedPages = new PageCollection(node);

      foreach (Page page in pages)
      {
        names.Add(page.Name);
      }

      names.Sort();

      foreach (string name in names)
      {
        sortedPages.Add(pages[name]);
      }

      node.Pages = sortedPages;
    }

    /// <summary>
    /// Both an empty and an unparsable project Uri raise InvalidOperationException.
    /// </summary>
    public virtual Folder Build(WebCrawlerProject project, SitemapServiceBuildOptions options)
    {
      if (string.IsNullOrEmpty(project.Uri))
      {
        throw new InvalidOperationException("BasicSitemapService requires a valid Uri under the project.");
      }

      if (!UriHelpers.IsValidUri(project.Uri))
      {
        throw new InvalidOperationException("BasicSitemapService requires a valid Uri under the project.");
      }

      // Must be set before GetPageUri and the other helpers run, because they read _project.
      _project = project;

      Uri uri;
      Uri baseUri;
      Folder root;
      bool honorCanonicalUris;
      IDeferredObservable updates;

      honorCanonicalUris = project.HonorCanonicalUris;

      uri = project.GetBaseUri();
      baseUri = uri;
      uri = this.GetPageUri(baseUri);

      root = new Folder(uri, baseUri, uri.OriginalString);

      _root = root;

      // IsUpdatePending is cleared only after a complete build, and the finally disposes the lock
      // either way.
      updates = project.LockUpdates();

      try
      {
        List<LinkInfo> links;

        links = project.LinkMap.Where(e => !this._project.IsExternalUri(e.Uri)).ToList();

        if ((options & SitemapServiceBuildOptions.ProcessRules) != 0)
        {
          this.FilterExcludedItems(project, links);
        }

        for (int i = 0; i < links.Count; i++)
        {
          LinkInfo info;

          info = links[i];

          // Links that meet any of these conditions are skipped unless ShowExcludedItems is set.
          if (info.Excluded ||
              info.IsRedirect ||
              project.Rules.IsMatchFor(info.Uri, RuleOption.DisableLinks) ||
              project.IsContentTypeExcluded(info.Uri, info.ContentType) ||
              (honorCanonicalUris && info.Canonical != null))
          {
            if (!project.ShowExcludedItems)
            {
              continue;
            }
          }

          this.CreatePage(info.Uri);
        }

        this.PopulateSitemap(root);

        updates.IsUpdatePending = false;
      }
      finally
      {
        ((IDisposable)updates)?.Dispose();
      }

      return root;
    }

    #endregion
  }
}
