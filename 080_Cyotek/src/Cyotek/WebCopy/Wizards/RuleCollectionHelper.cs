using System;
using System.Collections.Generic;
using Cyotek.Web.Crawler;

namespace Cyotek.WebCopy.Wizards;

/// <summary>
/// Provides static methods for working with rule collections.
/// </summary>
internal static class RuleCollectionHelper
{
  #region Methods

  /// <summary>
  /// Returns all rules in the collection whose tag matches the specified value.
  /// </summary>
  /// <param name="rules">The rules to search.</param>
  /// <param name="tag">The tag to match.</param>
  /// <returns>The matching rules.</returns>
  public static List<Rule> FindRulesByTag(RuleCollection rules, string tag)
  {
    // Capacity is the full rule count, so adding matches never grows the list; the result holds
    // the same rule objects, not copies.
    List<Rule> result;

    result = new List<Rule>(rules.Count);

    for (int i = 0; i < rules.Count; i++)
    {
      Rule rule;

      rule = rules[i];

      // Untagged rules are skipped; the cast throws if a tag is not a string. Matching ignores
      // case, so "Seed" and "seed" are one tag.
      if (rule.Tag != null && string.Equals((string)rule.Tag, tag, StringComparison.OrdinalIgnoreCase))
      {
        result.Add(rule);
      }
    }

    return result;
  }

  /// <summary>
  /// Removes all rules from the collection whose tag matches the specified value.
  /// </summary>
  /// <param name="rules">The rules to update.</param>
  /// <param name="tag">The tag to match.</param>
  public static void RemoveRulesByTag(RuleCollection rules, string tag)
  {
    // Walking backwards keeps unvisited indices valid after RemoveAt; a forward loop would skip
    // the rule after each removal.
    for (int i = rules.Count - 1; i >= 0; i--)
    {
      Rule rule;

      rule = rules[i];

      if (rule.Tag != null && string.Equals((string)rule.Tag, tag, StringComparison.OrdinalIgnoreCase))
      {
        rules.RemoveAt(i);
      }
    }
  }

  #endregion
}
