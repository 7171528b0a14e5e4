/*
 * Combinable crawl flags; Unique is another name for AvoidCollisions (value 2).
 */
using System;
namespace Cyotek.Web.Crawler
{
    [Flags]
    enum CrawlOptions
    {
        #region Constants

        None = 0,
        Enabled = 1,
        AvoidCollisions = 2,
        Unique = AvoidCollisions,

        #endregion
    }
}
