/*
 * Accepts a rule when it is disabled or when the default expression service recognises its pattern
 * as an expression. Otherwise it fails with a message that tells an empty pattern apart from one
 * that is present but not accepted.
 */
namespace Cyotek.Web.Crawler.Validators
{
  public sealed class RuleValidator : IValidator<Rule>
  {
    #region IValidator<Rule> Members

    public ValidatorResult Validate(Rule rule)
    {
      ValidatorResult result;

      // Disabled rules pass without their pattern being examined.
      if (!rule.Enabled || DefaultExpressionService.Default.IsExpression(rule.Pattern))
      {
        result = ValidatorResult.SuccessResult;
      }
      else
      {
        string error;

        if (string.IsNullOrEmpty(rule.Pattern))
        {
          error = Resources.Validation_PatternEmpty;
        }
        else
        {
          error = string.Format(Resources.Validation_PatternInvalid, rule.Pattern);
        }

        result = new ValidatorResult
        {
          Success = false,
          ErrorText = error
        };
      }

      return result;
    }

    #endregion
  }
}
