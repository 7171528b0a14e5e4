/*
 * Contravariant T lets a validator for a base type validate derived types too.
 */
using Cyotek.Web.Crawler;

namespace Cyotek.Web.Crawler.Validators
{
  public interface IValidator<in T>
  {
    #region Methods
    ValidatorResult Validate(T item);

    #endregion
  }
}
