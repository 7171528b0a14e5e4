/*
 * Binds the generic crawler project writer to WebCopyProject and adds nothing of its own.
 */
using Cyotek.Web.Crawler.Serialization;

namespace Cyotek.WebCopy
{
  public class WebCopyProjectWriter : WebCrawlerProjectWriter<WebCopyProject>
  {
    #region Constructors

    public WebCopyProjectWriter()
    {
    }

    #endregion
  }
}
