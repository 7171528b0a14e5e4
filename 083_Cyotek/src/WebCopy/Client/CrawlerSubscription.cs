/*
 * Attaches two handlers to a WebCrawler's Crawling and Crawled events when it is constructed, and
 * Dispose detaches them and releases the crawler reference.
 */
using System;
using Cyotek.Web.Crawler;

namespace Cyotek.WebCopy.Client
{
  internal sealed class CrawlerSubscription : IDisposable
  {
    #region Fields

    private WebCrawler _crawler;

    #endregion

    #region Constructors

    public CrawlerSubscription(WebCrawler crawler)
    {
      _crawler = crawler;

      _crawler.Crawled += this.ProcessHasCompletedCrawlLink;

      _crawler.Crawling += this.ProcessHasCrawlLink;
    }

    #endregion

    #region Methods

    private void ProcessHasCompletedCrawlLink(object sender, EventArgs e)
    {
    }

    private void ProcessHasCrawlLink(object sender, EventArgs e)
    {
    }

    public void Dispose()
    {
      if(_crawler != null)
      {
        _crawler.Crawling -= this.ProcessHasCrawlLink;
        _crawler.Crawled -= this.ProcessHasCompletedCrawlLink;
      }

      // Clearing the field makes a second Dispose call skip the unsubscribe step instead of
      // detaching twice.
      _crawler = null;
    }

    #endregion
  }
}
