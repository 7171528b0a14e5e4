/*
 * Minimal item contract: a Guid identifier and a URI held as a string.
 */
using System;

namespace Cyotek.Web.Crawler
{
  public interface IWebCrawlerItem
  {
    #region Properties

    Guid Id { get; set; }

    string Uri { get; set; }

    #endregion
  }
}
