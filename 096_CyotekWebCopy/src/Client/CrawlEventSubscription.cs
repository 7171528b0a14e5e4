/*
 * Attaches handlers to a crawler's Crawling and Crawled events when constructed and detaches them
 * on disposal, holding the crawler reference only until then.
 */
using System;
using Cyotek.Web.Crawler;

namespace Cyotek.WebCopy.Client
{
  internal sealed class CrawlEventSubscription : IDisposable
  {
    #region Fields

    private WebCrawler _crawler;

    #endregion Fields

    #region Constructors

    public CrawlEventSubscription(WebCrawler crawler)
    {
      // Subscription happens at once, so a null crawler would throw here when the first handler is
      // added.
      this._crawler = crawler;

      this._crawler.Crawling += this.WebCrawlerCrawlingHandler;
      this._crawler.Crawled += this.WebCrawlerCrawledHandler;

    }

    #endregion Constructors

    #region Methods

    private void WebCrawlerCrawledHandler(object sender, EventArgs e)
    {
    }

    private void WebCrawlerCrawlingHandler(object sender, EventArgs e)
    {
    }

    #endregion Methods

    #region IDisposable Interface

    public void Dispose()
    {
      // Clearing the reference after removing the handlers makes any later Dispose call do
      // nothing.
      if (this._crawler != null)
      {
        this._crawler.Crawling -= this.WebCrawlerCrawlingHandler;
        this._crawler.Crawled -= this.WebCrawlerCrawledHandler;

        this._crawler = null;
      }
    }

    #endregion IDisposable Interface
  }
}
