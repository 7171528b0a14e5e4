/*
 * A collection that can be addressed by position or by TKey, with AddRange and TryGetValue. TKey
 * is declared in because it appears only as an input, so a collection keyed by object can be used
 * where one keyed by string is expected.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  public interface IKeyedCollection<in TKey, TItem> : ICollection<TItem> where TKey : IEquatable<TKey>
  {
    #region  Properties

    TItem this[int index] { get; }

    TItem this[TKey key] { get; }
    #endregion

    #region  Methods

    void AddRange(IEnumerable<TItem> items);

    bool ContainsKey(TKey key);

    int IndexOf(TKey key);

    bool TryGetValue(TKey key, out TItem item);
    #endregion
  }
}
