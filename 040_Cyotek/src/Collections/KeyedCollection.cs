using System;
using System.Collections.Generic;

namespace Cyotek.Collections
{
  /// <summary>
  /// A collection whose items contain their own keys, with a key lookup that does not throw.
  /// </summary>
  public abstract class KeyedCollection<TKey, TItem> : System.Collections.ObjectModel.KeyedCollection<TKey, TItem>
  {
    #region Constructors

    protected KeyedCollection(IEqualityComparer<TKey> comparer)
      : base(comparer)
    {
    }

    #endregion

    #region Methods

    public bool ContainsKey(TKey key)
    {
      return this.Contains(key);
    }

    #endregion
  }
}
