/*
 * Checks each HTML crawl expression of a project by compiling it as XPath and reports the first
 * one that fails; a missing or empty list passes. Automatic repair is not offered.
 */
using System;
using System.Xml.XPath;

namespace Cyotek.Web.Crawler.Validators
{
  public sealed class ExpressionValidator : IProjectValidator
  {
    public bool ApplyFixes(ValidatorResult validationError, WebCrawlerProject project)
    {
      throw new NotSupportedException();
    }

    public ValidatorResult Validate(WebCrawlerProject project)
    {
      string error;
      FilterCollection expressions;
      bool isError;

      error = null;
      expressions = project.HtmlCrawlExpressions;
      isError = false;

      if (expressions != null && expressions.Count > 0)
      {
        for (int i = 0; i < expressions.Count; i++)
        {
          string expression;

          expression = expressions[i];

          // Stops at the first bad expression, so the error names only that one.
          if (!IsValid(expression))
          {
            error = string.Format(Resources.Validation_InvalidCrawlExpression, expression);
            isError = true;

            break;
          }
        }
      }

      return new ValidatorResult
      {
        Success = !isError,
        ErrorText = error
      };
    }

    private static bool IsValid(string expression)
    {
      bool result;

      // Any exception from compilation counts as invalid, and its message is discarded.
      try
      {
        XPathExpression.Compile(expression);

        result = true;
      }
      catch
      {
        result = false;
      }

      return result;
    }
  }
}
