/*
 * Contract for disposable parsers that read links from a document stream relative to its Uri and
 * rewrite links in a saved local file.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyotek.Web.Crawler
{
  public interface IDocumentCrawler : IDisposable
  {
    IEnumerable<UriInfo> FindLinks(Stream stream, Uri documentUri);

    /// <summary>
    /// This overload also returns LinkData items through an out parameter.
    /// </summary>
    IEnumerable<UriInfo> FindLinks(Stream stream, Uri documentUri, out IEnumerable<LinkData> suspectItems);

    void Initialize(WebCrawler crawler, CrawlerRegistry.Registry crawlerRegistry);

    void RemapLinks(string localFileName, Uri documentUri);
  }
}
