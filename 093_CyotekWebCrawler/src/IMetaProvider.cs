/*
 * Contract for providers that read meta tags from a content stream of the supported MIME types
 * into a LinkInfo entry of a project, and that report an author, a name and a hint.
 */
using System.IO;

namespace Cyotek.Web.Crawler
{
  public interface IMetaProvider
  {
    #region Properties

    string Author { get; }

    string AuthorUri { get; }

    MetaProviderHint Hint { get; }

    string Name { get; }

    string[] SupportedMimeTypes { get; }

    #endregion

    #region Methods

    void LoadMetaTags(WebCrawlerProject project, LinkInfo entry, Stream stream);

    #endregion
  }
}
