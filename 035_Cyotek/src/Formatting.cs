/*
 * Chooses the English form of a noun for a count. Pluralize returns the singular word unchanged
 * when the count is exactly 1 or the word is in the uncountable list. Otherwise it walks the
 * suffix rules, gets a Regex for each pattern through RegexFactory, and rewrites the word with the
 * first rule whose pattern matches. A word that no rule matches yields an empty string, so "cat"
 * with a count of 2 returns an empty string.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Cyotek
{
  /// <summary>
  /// Provides functions for formatting strings.
  /// </summary>
  public static class Formatting
  {
    #region Static Fields

    /// <summary>
    /// Keys are regex patterns anchored at the word's end, and values are replacement strings using
    /// $1-style group references. Several rules can match one word: "boy" matches "y$", "oy$" and
    /// "(.*y)$", so its result depends on which of them the loop in Pluralize reaches first.
    /// </summary>
    private static readonly IDictionary<string, string> _standardPluralizeRules = new Dictionary<string, string>
                                                                                     {
                                                                                       {
                                                                                         @"(?<!o)f$",@"ves"
                                                                                       },
                                                                                       {
                                                                                         @"(.*o)f$",@"$1fs"
                                                                                       },
                                                                                       {
                                                                                         @"(?<!e)fe$",@"ves"
                                                                                       },
                                                                                       {
                                                                                         @"y$",@"ies"
                                                                                       },
                                                                                       {
                                                                                         @"ay$",@"ays"
                                                                                       },
                                                                                       {
                                                                                         @"ey$",@"eys"
                                                                                       },
                                                                                       {
                                                                                         @"oy$",@"oys"
                                                                                       },
                                                                                       {
                                                                                         @"uy$",@"uys"
                                                                                       },
                                                                                       {
                                                                                         @"(.*)(x|ch|sh|ss|us)$",@"$1$2es"
                                                                                       },
                                                                                       {
                                                                                         @"(.*)(a)(n)$","$1$2$3es"
                                                                                       },
                                                                                       {
                                                                                         @"(.*)(a)(n)(s)$","$1$2$3$4"
                                                                                       },
                                                                                       {
                                                                                         @"(.*um)$",@"$1s"
                                                                                       },
                                                                                       {
                                                                                         @"(.*i)s$",@"$1s"
                                                                                       },
                                                                                       {
                                                                                         @"(.*y)$",@"$1ys"
                                                                                       },
                                                                                       {
                                                                                         @"(.*os)$",@"$1"
                                                                                       },
                                                                                       {
                                                                                         @"(.*)s$",@"$1es"
                                                                                       }
                                                                                     };

    /// <summary>
    /// Matched through List.Contains, so only an exact, case-sensitive match counts: "water" is
    /// kept as it is, but "Water" goes on to the suffix rules.
    /// </summary>
    private static readonly IList<string> _uncountableWords = new List<string>
                                                                {
                                                                  "access",
                                                                  "advice",
                                                                  "equipment",
                                                                  "feedback",
                                                                  "flour",
                                                                  "milk",
                                                                  "progress",
                                                                  "research",
                                                                  "water",
                                                                };


    #endregion Static Fields

    #region Static Methods

    /// <summary>
    /// Pluralizes the specified count, using correct English grammar.
    /// </summary>
    /// <param name="count">The count.</param>
    /// <param name="singular">The singular form of the word.</param>
    /// <returns>The <paramref name="singular"/> word, pluralized appropriately.</returns>
    public static string Pluralize(int count, string singular)
    {
      // Every int converts exactly to double, so a count of 1 still meets the exact equality test
      // in the other overload.
      return Pluralize((double)count, singular);
    }

    /// <summary>
    /// Pluralizes the specified count, using correct English grammar.
    /// </summary>
    /// <param name="count">The count.</param>
    /// <param name="singular">The singular.</param>
    /// <returns>The <paramref name="singular"/> word, pluralized appropriately.</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "ReturnValueOfPureMethodIsNotUsed")]
    public static string Pluralize(double count, string singular)
    {
      string result;

      // Only exactly 1 keeps the singular; 0, 2 and 1.5 are all pluralized, so a count of 0 with
      // "box" gives "boxes".
      if(count == 1 || _uncountableWords.Contains(singular))
      {
        // Returned as given, with no change of case and no trimming.
        result = singular;
      }
      else
      {
        // Stays as the result when no rule matches.
        result = string.Empty;

        // Rules are tried in the dictionary's enumeration order. "wolf" matches only "(?<!o)f$"
        // and becomes "wolves", while in "roof" the lookbehind fails, so it matches "(.*o)f$" and
        // gives "roofs".
        foreach(KeyValuePair<string, string> item in _standardPluralizeRules)
        {
          Regex regex;

          // Each pattern string is passed to RegexFactory on every call, and the returned Regex
          // serves both the match test and the replacement.
          regex = RegexFactory.GetRegex(item.Key);

          if(regex.IsMatch(singular))
          {
            // Each pattern ends in $, so only the word's ending is rewritten.
            // "(.*)(x|ch|sh|ss|us)$" on "church" captures "chur" and "ch" and gives "churches",
            // and "(?<!e)fe$" turns "knife" into "knives".
            result = regex.Replace(singular, item.Value);
            // Stops at the first match. Each test runs against the original singular, so without
            // this stop a later matching rule would overwrite the result.
            break;
          }
        }
      }

      return result;
    }

    #endregion Static Methods
  }
}
