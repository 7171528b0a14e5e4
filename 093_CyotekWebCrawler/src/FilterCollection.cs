/*
 * A string list of filter patterns that reports whether an input matches any of them, using either
 * a supplied expression service or the default one.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.Web.Crawler
{
  public sealed class FilterCollection : Cyotek.Collections.StringCollection
  {
    #region Constructors

    public FilterCollection()
      : base(Cyotek.Collections.StringCollectionOptions.None)
    {
    }

    public FilterCollection(IEnumerable<string> items)
      : this()
    {
      AddRange(items);
    }

    #endregion

    #region Methods

    public FilterCollection Clone()
    {
      return new FilterCollection(Items);
    }

    public Boolean IsMatch(String input)
    {
      return IsMatch(input, DefaultExpressionService.Default);
    }

    public Boolean IsMatch(String input, IExpressionService expressionService)
    {
      Boolean result;

      result = false;

      // Patterns are tried in list order, and the loop stops at the first one that yields
      // MatchResult.Match; an empty list returns false.
      for (Int32 i = 0; i < Items.Count; i++)
      {
        string item;

        item = Items[i];

        if (expressionService.Match(item, input) == MatchResult.Match)
        {
          result = true;
          break;
        }
      }

      return result;
    }

    #endregion
  }
}
