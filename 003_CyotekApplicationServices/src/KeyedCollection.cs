using System;
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides the abstract base class for a collection whose items contain their own keys.
  /// </summary>
  /// <typeparam name="TKey">The type of the keys in the collection.</typeparam>
  /// <typeparam name="TItem">The type of the items in the collection.</typeparam>
  public abstract class KeyedCollection<TKey, TItem> : System.Collections.ObjectModel.KeyedCollection<TKey, TItem>, IKeyedCollection<TKey, TItem>
    where TKey : IEquatable<TKey>
  {
    #region Constructors

    protected KeyedCollection()
    {
    }

    protected KeyedCollection(IEqualityComparer<TKey> comparer)
      : base(comparer)
    {
    }
    #endregion

    #region Methods

    /// <summary>
    /// Adds a collection of objects to the end of the list.
    /// </summary>
    /// <param name="items">The items.</param>
    public void AddRange(IEnumerable<TItem> items)
    {
      // Items are added one at a time. If one fails, for example on a duplicate key, the items
      // before it remain and the rest are not added.
      foreach (TItem item in items)
      {
        this.Add(item);
      }
    }

    /// <summary>
    /// Determines whether the list contains an element with the specified key.
    /// </summary>
    /// <param name="key">The key to locate the collection.</param>
    /// <returns><c>true</c> if the list contains an element with the key; otherwise, <c>false</c>.</returns>
    public bool ContainsKey(TKey key)
    {
      // Dictionary is null until the base class has created its lookup table, such as before the
      // first add, so the lookup is guarded.
      return this.Dictionary != null && this.Dictionary.ContainsKey(key);
    }

    /// <summary>
    /// Determines the index of a specific item in the list with the specified key.
    /// </summary>
    /// <param name="key">The key to locate.</param>
    /// <returns>The index of the item, otherwise a value of -1 if the item was not found.</returns>
    public int IndexOf(TKey key)
    {
      int result;

      // The dictionary check lets a missing key return -1 without scanning the list.
      if (this.ContainsKey(key))
      {
        int index;

        for (index = 0; index < this.Items.Count; index++)
        {
          TItem item;

          item = this.Items[index];

          // Null items are skipped, and keys are compared with the collection's comparer, the same
          // one the lookup dictionary uses.
          if (item != null && this.Comparer.Equals(this.GetKeyForItem(item), key))
          {
            break;
          }
        }

        // Falls back to -1 if the scan ends without a match.
        result = index < this.Items.Count ? index : -1;
      }
      else
      {
        result = -1;
      }

      return result;
    }

    /// <summary>
    /// Gets the value associated with the specified key.
    /// </summary>
    /// <param name="key">The key of the value to get.</param>
    /// <param name="value">When this method returns, contains the value associated with the specified key, if the key is found; otherwise, the default value for the type of the value parameter. This parameter is passed uninitialized.</param>
    /// <returns><c>true</c> if the item with the specified key is found; otherwise, <c>false</c>.</returns>
    public bool TryGetValue(TKey key, out TItem value)
    {
      IDictionary<TKey, TItem> dictionary = this.Dictionary;

      // With no lookup dictionary there is nothing to find, so value is set to the default for
      // TItem and false is returned.
      if (dictionary != null)
      {
        return this.Dictionary.TryGetValue(key, out value);
      }

      value = default(TItem);
      return false;
    }

    #endregion

    #region IKeyedCollection<TKey,TItem> Members

    /// <summary>
    /// Delegates to the base indexer, which throws KeyNotFoundException for a missing key instead
    /// of returning a default.
    /// </summary>
    TItem IKeyedCollection<TKey, TItem>.this[TKey key]
    {
      get { return this[key]; }
    }

    #endregion
  }
}
