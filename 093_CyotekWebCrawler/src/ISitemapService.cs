/*
 * Builds a sitemap container of type TContainer from a project; the out keyword makes the
 * interface covariant in TContainer.
 */
namespace Cyotek.Web.Crawler
{
  public interface ISitemapService<out TContainer>
  {
    TContainer Build(WebCrawlerProject project, SitemapServiceBuildOptions options);
  }
}
