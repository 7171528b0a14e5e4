/*
 * Adds an extension method that creates an embedded browser for a crawler project, chosen by the
 * project's browser mode.
 */
using Cyotek.Collections;
using Cyotek.Web.Crawler;
using Cyotek.Web.Crawler.Abstractions.Windows.Forms;
using Cyotek.Web.Crawler.Ui;
using Cyotek.Web.Crawler.Ui.Design;

namespace Cyotek.Web.Crawler.Ui
{
  internal static class WebCrawlerProjectExtensions
  {
    /// <summary>
    /// Only EmbeddedBrowserMode is passed to the factory, so no other project setting affects the
    /// result.
    /// </summary>
    public static IEmbeddedWebBrowser GetEmbeddedBrowser(this WebCrawlerProject e)
    {
      return Cyotek.Web.Crawler.Ui.EmbeddedBrowserFactory.CreateEmbeddedBrowser(e.EmbeddedBrowserMode);
    }
  }
}
