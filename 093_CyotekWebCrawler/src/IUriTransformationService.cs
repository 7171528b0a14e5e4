/*
 * Initialize takes a project's settings, and Transform maps one Uri to another.
 */
using System;

namespace Cyotek.Web.Crawler
{
  public interface IUriTransformationService
  {
    void Initialize(WebCrawlerProject settings);

    Uri Transform(Uri uri);
  }
}
