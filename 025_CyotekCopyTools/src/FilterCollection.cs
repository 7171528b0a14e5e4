/*
 * Holds wildcard filter strings in a string collection created with no options. The second
 * constructor fills it from a sequence through AddRange.
 */
using System.Collections.Generic;
using Cyotek.Collections;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Represents a collection of wildcard filters.
  /// </summary>
  public sealed class FilterCollection : global::Cyotek.Collections.StringCollection
  {
    #region  Constructors

    public FilterCollection()
      : base(StringCollectionOptions.None)
    {
    }

    public FilterCollection(IEnumerable<string> items)
      : this()
    {
      this.AddRange(items);
    }

    #endregion
  }
}
