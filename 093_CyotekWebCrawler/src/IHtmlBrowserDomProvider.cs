/*
 * Contract for a disposable browser-backed provider that navigates to a Uri and returns an
 * HtmlDocument.
 */
using System;
using Cyotek.Web.Crawler.Dom;

namespace Cyotek.Web.Crawler
{
  public interface IHtmlBrowserDomProvider : IDisposable
  {
    HtmlDocument GetDocument();

    void Initalize(object host, WebCrawlerProject settings);

    void Navigate(Uri uri);

    bool IsBusy { get; }

  }
}
