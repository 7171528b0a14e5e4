/*
 * Orders items by a chain of comparers. Compare asks each one in the order AddComparer added them
 * and returns the first nonzero result, so later comparers only break ties. With no comparers
 * added, every pair compares equal.
 */
using System.Collections.Generic;

namespace Cyotek.Collections
{
  /// <summary>
  /// Compares with each comparer in turn until one tells the items apart.
  /// </summary>
  internal sealed class ChainComparer<T> : IComparer<T>
  {
    #region Fields

    private readonly List<IComparer<T>> _comparers = new List<IComparer<T>>();

    #endregion

    #region Methods

    public static ChainComparer<T> Create()
    {
      return new ChainComparer<T>();
    }

    public ChainComparer<T> AddComparer(IComparer<T> comparer)
    {
      _comparers.Add(comparer);

      return this;
    }

    public int Compare(T x, T y)
    {
      int result;

      result = 0;

      for (int i = 0; i < _comparers.Count && result == 0; i++)
      {
        result = _comparers[i].Compare(x, y);
      }

      return result;
    }

    #endregion
  }
}
