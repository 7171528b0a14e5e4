using System;
using System.IO;
using System.Text;
using static Cyotek.Web.Crawler.CrawlerRegistry;

namespace Cyotek.Web.Crawler.HtmlParsers
{
  /// <summary>
  /// The parser that the HTML link crawler reads pages with and rewrites their links through.
  /// </summary>
  internal interface HtmlParser2
  {
    #region Methods

    void Initialize(WebCrawler crawler, Registry docCrawlers, HtmlElementExpression[] rules);

    Dom.HtmlDocument ParseDocument(Stream stream, Encoding encoding);

    void RewriteDocument(string fileName, Uri uri);

    #endregion
  }
}
