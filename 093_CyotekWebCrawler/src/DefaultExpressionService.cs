/*
 * Matches and rewrites text with regular expressions, sharing one instance through Default. Each
 * call builds a case-insensitive, compiled Regex through RegexFactory. A null or bad pattern
 * becomes a harmless result instead of an error: Match reports Invalid, Replace returns the input
 * unchanged and IsExpression returns false.
 */
namespace Cyotek.Web.Crawler
{
  public sealed class DefaultExpressionService : IExpressionService
  {
    #region Fields

    /// <summary>
    /// Created once by the static constructor and never reassigned, so every caller of Default gets
    /// the same object.
    /// </summary>
    private static readonly IExpressionService _service;

    #endregion

    #region Constructors

    static DefaultExpressionService()
    {
      _service = new DefaultExpressionService();
    }

    #endregion

    #region Properties

    public static IExpressionService Default
    {
      get { return _service; }
    }

    #endregion

    #region Methods

    public bool IsExpression(string expression)
    {
      bool result;

      if (string.IsNullOrEmpty(expression))
      {
        result = false;
      }
      else
      {
        try
        {
          // The catch below turns any exception here into false, not only one caused by a bad
          // pattern.
          result = RegexFactory.IsValidRegex(expression);
        }
        catch
        {
          result = false;
        }
      }

      return result;
    }

    public MatchResult Match(string expression, string input)
    {
      System.Text.RegularExpressions.Regex regex;
      MatchResult result;

      if (expression != null)
      {
        try
        {
          regex = RegexFactory.GetRegex(expression, System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
        catch (System.ArgumentException ex)
        {
          regex = null;
        }
      }
      else
      {
        regex = null;
      }

      if (regex != null)
      {
        // A null input is tested as an empty string, so a pattern such as ^$ reports Match for
        // null.
        if (input == null)
          input = string.Empty;

        result = regex.IsMatch(input) ? MatchResult.Match : MatchResult.Mismatch;
      }
      else
      {
        result = MatchResult.Invalid;
      }

      return result;
    }

    public string Replace(string expression, string input, string replacement)
    {
      System.Text.RegularExpressions.Regex regex;

      if (input == null)
      {
        input = string.Empty;
      }

      if (expression != null)
      {
        try
        {
          regex = RegexFactory.GetRegex(expression, System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
        catch (System.ArgumentException ex)
        {
          regex = null;
        }
      }
      else
      {
        regex = null;
      }

      // A null or unusable pattern gives back the input as it is, with a null input already turned
      // into an empty string.
      return regex == null ? input : regex.Replace(input, replacement);
    }

    #endregion
  }
}
