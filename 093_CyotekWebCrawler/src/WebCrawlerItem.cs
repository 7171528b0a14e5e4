/*
 * Abstract base for crawler items that keeps each item's id, name, URI, original URI and local
 * file name in settable properties, with no checks on them.
 */
using System;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Provides the base implemenation of a Web Crawler Item
  /// </summary>
  public abstract class WebCrawlerItem : IWebCrawlerItem
  {
    #region Constructors

    protected WebCrawlerItem()
    {
    }

    #endregion Constructors

    #region Properties

    public string LocalFileName { get; set; }

    public string OriginalUri { get; set; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Returns Name as it is, so it is null until Name has been set.
    /// </summary>
    public override string ToString()
    {
      return this.Name;
    }

    #endregion Methods

    #region IWebCrawlerItem Members

    public Guid Id { get; set; }

    #endregion IWebCrawlerItem Members

    #region IWebCrawlerItem Members

    public string Name { get; set; }

    public string Uri { get; set; }

    #endregion IWebCrawlerItem Members
  }
}
