using System;
using Cyotek.Web.Crawler;

namespace Cyotek.WebCopy.Client
{
  /// <summary>
  /// Subscribes to the crawl lifecycle events of a <see cref="WebCrawler"/> for the lifetime of this instance.
  /// </summary>
  internal sealed class CrawlEventSubscriber : IDisposable
  {
    #region Fields

    private WebCrawler _crawler;

    #endregion

    #region Constructors

    public CrawlEventSubscriber(WebCrawler crawler)
    {
      // A null crawler throws here when the first handler is attached.
      _crawler = crawler;

      // The crawler's event lists hold this instance until Dispose detaches both handlers.
      _crawler.Crawling += this.OnCrawlerCrawling;
      _crawler.Crawled += this.OnCrawlerCrawled;
    }

    #endregion

    #region Methods

    public void Dispose()
    {
      // Clearing the field makes a second Dispose a no-op, so the handlers are never removed
      // twice.
      if (_crawler != null)
      {
        _crawler.Crawling -= this.OnCrawlerCrawling;
        _crawler.Crawled -= this.OnCrawlerCrawled;
        _crawler = null;
      }
    }

    private void OnCrawlerCrawled(object sender, EventArgs e)
    {
    }

    private void OnCrawlerCrawling(object sender, EventArgs e)
    {
    }

    #endregion
  }
}
