/*
 * Bit flags for sitemap builds; ProcessRules is the only option besides None.
 */
using System;

namespace Cyotek.Web.Crawler
{
  [Flags]
  public enum SitemapServiceBuildOptions
  {
    None = 0,

    ProcessRules = 1 << 0
  }
}
