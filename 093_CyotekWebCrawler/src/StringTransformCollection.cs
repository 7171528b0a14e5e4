/*
 * An ordered list of string transforms that rewrites a value by running every enabled transform
 * whose URI filter matches. Each transform's output becomes the input of the next one.
 */
using System.Collections.Generic;
using Cyotek.Collections;

namespace Cyotek.Web.Crawler
{
  public abstract class StringTransformCollection : ObservableCollection<StringTransform>
  {
    #region Public Methods

    /// <summary>
    /// An empty Uri matches every path in MatchUri, so a transform added this way applies
    /// everywhere.
    /// </summary>
    public StringTransform Add(string pattern, string replacement) => this.Add(string.Empty, pattern, replacement);

    public StringTransform Add(string uri, string pattern, string replacement)
    {
      var item = new StringTransform { Uri = uri, Pattern = pattern, Replacement = replacement };

      this.Add(item);

      return item;
    }

    public string Replace(string value) => this.Replace(null, value);

    /// <summary>
    /// Transforms run in list order and each result feeds the next one. For example, with "a"→"b"
    /// followed by "b"→"c", an input of "a" ends as "c". Disabled or non-matching transforms leave
    /// the value unchanged.
    /// </summary>
    public virtual string Replace(string uriPath, string value)
    {
      var expressionService = DefaultExpressionService.Default;

      IList<StringTransform> items;
      int i;
      items = this.Items;

      for (i = 0; i < items.Count; i++)
      {
        StringTransform item;

        item = items[i];

        if (item.Enabled)
        {
          if (MatchUri(uriPath, item.Uri))
          {
            string replacement;

            // With no pattern, the whole value is replaced by Replacement, which may be null.
            if (string.IsNullOrEmpty(item.Pattern))
            {
              replacement = item.Replacement;
            }
            else
            {
              // A null replacement is treated as empty, so the matched text is removed.
              replacement = expressionService.Replace(item.Pattern, value, item.Replacement ?? string.Empty);
            }

            value = replacement;
          }
        }
      }

      return value;
    }

    private bool MatchUri(string uriPath, string uriExpression)
    {
      bool match;

      // A transform with no URI expression applies to every path. Otherwise, only an exact
      // MatchResult.Match from the expression service counts as a match.
      match = string.IsNullOrEmpty(uriExpression); // no expression is always a match

      if (!match)
      {
        var expressionService = DefaultExpressionService.Default;
        var result = expressionService.Match(uriExpression, uriPath);

        match = result == MatchResult.Match;
      }

      return match;
    }
    #endregion
  }
}
