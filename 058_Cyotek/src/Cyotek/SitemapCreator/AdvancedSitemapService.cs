/*
 * Extends the crawler's basic sitemap service so pages can get rewritten titles and be reported
 * under a different root than the one crawled. CreatePage builds each page through the base class,
 * then replaces its title only when the project has title replacement rules. GetPageUri moves URIs
 * that start with the project root onto the replacement root and hands back the base URI to use.
 * Both read their settings from Project, cast to SitemapCreatorProject.
 */
using System;

namespace Cyotek.SitemapCreator
{
  public class AdvancedSitemapService : Web.Crawler.BasicSitemapService
  {
    #region Protected Methods

    protected override Web.Crawler.Page CreatePage(Uri uri)
    {
      Web.Crawler.Page result;

      result = base.CreatePage(uri);

      // With no rules the crawled title is kept exactly as it came, untrimmed.
      if (((SitemapCreatorProject)this.Project).TitleReplacement.Count > 0)
      {
        result.Title = this.GetTitle(result);
      }

      return result;
    }

    protected override Uri GetPageUri(Uri uri, out Uri baseUri)
    {
      string rootUri;
      string replacementUri;

      rootUri = ((SitemapCreatorProject)this.Project).Uri;
      replacementUri = ((SitemapCreatorProject)this.Project).UriReplacement;

      if (!string.IsNullOrEmpty(replacementUri) && uri.OriginalString.StartsWith(rootUri, StringComparison.InvariantCultureIgnoreCase))
      {
        if (Web.Crawler.UriHelpers.IsValidUri(replacementUri))
        {
          baseUri = Web.Crawler.UriHelpers.CreateUri(replacementUri);
        }
        else
        {
          baseUri = Web.Crawler.UriHelpers.CreateUri(Uri.UriSchemeHttp + Uri.SchemeDelimiter + replacementUri);
        }

        uri = Web.Crawler.UriHelpers.CreateUri(SitemapCreator.GetRemappedUri(uri.Scheme, uri.OriginalString, rootUri, replacementUri));
      }
      else
      {
        baseUri = Web.Crawler.UriHelpers.RemoveDocument(Web.Crawler.UriHelpers.CreateUri(rootUri));
      }

      return uri;
    }

    /// <summary>
    /// Gets the title of the page.
    /// </summary>
    /// <param name="page">The page.</param>
    protected string GetTitle(Web.Crawler.Page page)
    {
      string uriPath;

      uriPath = Web.Crawler.UriHelpers.CreateUri(page.Uri).PathAndQuery;

      // A null result from the rules becomes an empty string, and surrounding whitespace is
      // trimmed.
      return (this.GetTitle(page.Title, uriPath) ?? string.Empty).Trim();
    }

    /// <summary>
    /// Gets the title of the page.
    /// </summary>
    /// <param name="title">The initial title of the page.</param>
    /// <param name="uriPath">Path of url.</param>
    protected virtual string GetTitle(string title, string uriPath)
    {
      return ((SitemapCreatorProject)this.Project).TitleReplacement.Replace(uriPath, title);
    }

    #endregion Protected Methods
  }
}
