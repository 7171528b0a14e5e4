/*
 * Internal contract for a crawler helper that takes its crawler, registry and element expressions,
 * parses HTML documents, and processes an address against a base URI.
 */
using System;
using System.IO;
using System.Text;

namespace Cyotek.Web.Crawler
{
  internal interface ICrawlerInternals
  {
    #region Methods

    void Configure(WebCrawler crawler, CrawlerRegistry.Registry registry, HtmlElementExpression[] expressions);

    Dom.HtmlDocument ParseDocument(Stream stream, Encoding encoding);

    void ProcessUri(string value, Uri baseUri);

    #endregion
  }
}
