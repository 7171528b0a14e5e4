/*
 * Contract for pattern expressions: recognising one, matching input to a MatchResult, and
 * replacing matched text.
 */
namespace Cyotek.Web.Crawler
{
  public interface IExpressionService
  {
    #region Methods

    bool IsExpression(string expression);

    MatchResult Match(string expression, string input);

    string Replace(string expression, string input, string replacement);

    #endregion
  }
}
