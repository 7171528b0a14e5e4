/*
 * Adds Write extension methods to SitemapCreatorProject that save it to a file name or a stream,
 * each through a new SitemapCreatorProjectWriter.
 */
using Cyotek.Web.Crawler;
using Cyotek.Web.Crawler.Serialization;

namespace Cyotek.SitemapCreator
{
  public static class SitemapCreatorProjectExtensions
  {
    #region Methods

    public static void Write(this SitemapCreatorProject project, string fileName)
    {
      new SitemapCreatorProjectWriter().Write(project, fileName);
    }

    public static void Write(this SitemapCreatorProject project, System.IO.Stream stream)
    {
      new SitemapCreatorProjectWriter().Write(project, stream);
    }

    #endregion
  }
}
