/*
 * Binds the generic crawler project reader to WebCopyProject and adds nothing of its own.
 */
using Cyotek.Web.Crawler.Serialization;

namespace Cyotek.WebCopy
{
  public class WebCopyProjectLoader : WebCrawlerProjectReader<WebCopyProject>
  {
    #region Constructors

    public WebCopyProjectLoader()
    {
    }

    #endregion
  }
}
