/*
 * Treats two templates as equal when their Text and RepeatMode match, regardless of reference
 * identity, so templates can be compared or deduplicated by value.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Cyotek.Spriter
{
  public class TemplateComparer : IEqualityComparer<Template>
  {
    #region Interface Implementations

    #region IEqualityComparer<Template>

    public bool Equals(Template x, Template y)
    {
      bool result;

      if (ReferenceEquals(x, y))
      {
        result = true;
      }
      else if (x == null || y == null)
      {
        result = false;
      }
      else
      {
        result = x.Text == y.Text && x.RepeatMode == y.RepeatMode;
      }

      return result;
    }

    public int GetHashCode(Template obj)
    {
      int result;

      if (obj == null)
      {
        result = 0;
      }
      else
      {
        // A null Text hashes to 0, which agrees with Equals treating two null texts as equal.
        result = (obj.Text != null ? obj.Text.GetHashCode() : 0) ^ obj.RepeatMode.GetHashCode();
      }

      return result;
    }

    #endregion

    #endregion
  }
}
