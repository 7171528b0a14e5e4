/*
 * A parameterless callback that returns a WebCrawlerAsyncResult.
 */
namespace Cyotek.Web.Crawler
{
  public delegate WebCrawlerAsyncResult WebCrawlerCallback();
}
