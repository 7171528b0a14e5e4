/*
 * Contract for checking a WebCrawlerProject and applying fixes for a given ValidatorResult to it.
 */
using Cyotek.Web.Crawler;

namespace Cyotek.Web.Crawler.Validators
{
  public interface IProjectValidator
  {
    #region Methods

    bool ApplyFixes(ValidatorResult validationError, WebCrawlerProject project);

    ValidatorResult Validate(WebCrawlerProject project);

    #endregion
  }
}
