using System;
using System.Collections;
using System.Collections.Generic;

namespace Cyotek.Collections
{
  /// <summary>
  /// Read-only view over a dictionary. Every mutating member throws NotSupportedException, and
  /// IsReadOnly is always true. It shares its name with
  /// System.Collections.ObjectModel.ReadOnlyDictionary, so files importing both namespaces must
  /// qualify it.
  /// </summary>
  public class ReadOnlyDictionary<TKey, TValue> : IDictionary<TKey, TValue>
  {
    #region Fields

    private readonly IDictionary<TKey, TValue> _dictionary;

    #endregion

    #region Constructors

    public ReadOnlyDictionary()
    {
      // With no source there is nothing to add to, so this instance is always empty.
      _dictionary = new Dictionary<TKey, TValue>();
    }

    public ReadOnlyDictionary(IDictionary<TKey, TValue> dictionary)
    {
      // Keeps a reference, not a copy, so later changes to the source show through this view. Code
      // holding the source can still modify it.
      _dictionary = dictionary;
    }

    #endregion

    #region Instance Methods

    public void Add(TKey key, TValue value)
    {
      throw new NotSupportedException("Cannot modify ReadOnlyDictionary");
    }

    public void Add(KeyValuePair<TKey, TValue> item)
    {
      throw new NotSupportedException("Cannot modify ReadOnlyDictionary");
    }

    public void Clear()
    {
      throw new NotSupportedException("Cannot modify ReadOnlyDictionary");
    }

    public bool Contains(KeyValuePair<TKey, TValue> item)
    {
      // Matching follows the source's Contains, which for Dictionary<TKey, TValue> compares the
      // value as well as the key.
      return _dictionary.Contains(item);
    }

    public bool ContainsKey(TKey key)
    {
      return _dictionary.ContainsKey(key);
    }

    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
    {
      _dictionary.CopyTo(array, arrayIndex);
    }

    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
    {
      return _dictionary.GetEnumerator();
    }

    public bool Remove(TKey key)
    {
      throw new NotSupportedException("Cannot modify ReadOnlyDictionary");
    }

    public bool Remove(KeyValuePair<TKey, TValue> item)
    {
      throw new NotSupportedException("Cannot modify ReadOnlyDictionary");
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
      return _dictionary.TryGetValue(key, out value);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return _dictionary.GetEnumerator();
    }

    #endregion

    #region IDictionary<TKey,TValue> Interface

    /// <summary>
    /// Gets the number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.
    /// </summary>
    /// <returns>
    /// The number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.
    /// </returns>
    public int Count
    {
      get { return _dictionary.Count; }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.
    /// </summary>
    /// <returns>
    /// true if the <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only; otherwise, false.
    /// </returns>
    public bool IsReadOnly
    {
      get { return true; }
    }

    /// <summary>
    /// Gets an <see cref="T:System.Collections.Generic.ICollection`1"/> containing the keys of the 
    /// <see cref="T:System.Collections.Generic.IDictionary`2"/>.
    /// </summary>
    /// <returns>
    /// An <see cref="T:System.Collections.Generic.ICollection`1"/> containing the keys of the object that implements <see cref="T:System.Collections.Generic.IDictionary`2"/>.
    /// </returns>
    public ICollection<TKey> Keys
    {
      // These are the source's own collections, so they reflect later changes to it.
      get { return _dictionary.Keys; }
    }

    /// <summary>
    /// Gets an <see cref="T:System.Collections.Generic.ICollection`1"/> containing the values of the <see cref="T:System.Collections.Generic.IDictionary`2"/>.
    /// </summary>
    /// <returns>
    /// An <see cref="T:System.Collections.Generic.ICollection`1"/> containing the values of the object that implements <see cref="T:System.Collections.Generic.IDictionary`2"/>.
    /// </returns>
    public ICollection<TValue> Values
    {
      get { return _dictionary.Values; }
    }

    /// <summary>
    /// Gets or sets the value with the specified key.
    /// </summary>
    /// <returns>
    /// The value of the element with the specified key.
    /// </returns>
    /// <param name="key">The key.</param>
    /// <exception cref="T:System.Collections.Generic.KeyNotFoundException">The property is retrieved and <paramref name="key"/> does not exist in the collection. </exception>
    /// <exception cref="T:System.NotSupportedException">The property is set.</exception>
    public TValue this[TKey key]
    {
      // A missing key throws just as it does on the source; TryGetValue avoids the exception.
      get { return _dictionary[key]; }
      set { throw new NotSupportedException("Cannot modify ReadOnlyDictionary"); }
    }

    #endregion
  }
}
