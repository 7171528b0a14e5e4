/*
 * Validates each rule of a project in order with a single RuleValidator and returns the first
 * failing result. It returns the shared success result when no rule fails or there are no rules.
 * Automatic repair is not supported.
 */
namespace Cyotek.Web.Crawler.Validators
{
  public sealed class RuleCollectionValidator : IProjectValidator
  {
    public bool ApplyFixes(ValidatorResult validationError, WebCrawlerProject project)
    {
      throw new System.NotSupportedException();
    }

    public ValidatorResult Validate(WebCrawlerProject settings)
    {
      ValidatorResult result;

      result = ValidatorResult.SuccessResult;

      if (settings.Rules.Count != 0)
      {
        IValidator<Rule> validator;

        validator = new RuleValidator();

        for (int index = 0; index < settings.Rules.Count; index++)
        {
          // Each result overwrites the previous one, so after the loop it holds either the failure
          // or the last success.
          result = validator.Validate(settings.Rules[index]);

          if (!result.Success)
          {
            break;
          }
        }
      }

      return result;
    }
  }
}
