/*
 * A typed registry whose entries are definitions keyed by TKey, readable by index or by key and
 * enumerable. Register(Type, TKey) returns the new definition, alongside the key-less void
 * Register inherited from IComponentRegistry.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  public interface IComponentRegistry<TKey, TItem> : IComponentRegistry, IEnumerable<TItem> where TKey : IEquatable<TKey>
      where TItem : class, IComponentDefinition<TKey>
  {
    #region  Properties

    TItem this[int index] { get; }

    TItem this[TKey key] { get; }

    IEnumerable<TKey> Keys { get; }
    #endregion

    #region  Methods

    void Add(TItem item);

    void Clear();

    bool Contains(TItem item);

    bool ContainsKey(TKey key);

    int IndexOf(TKey key);

    TItem Register(System.Type type, TKey key);

    bool TryGetValue(TKey key, out TItem item);
    #endregion
  }
}
