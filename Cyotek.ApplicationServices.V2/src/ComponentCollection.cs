/*
 * Adds key lookups to an ordered collection. Derived classes supply each item's key, and the
 * lookups scan the items in order with a comparer. Each keyed member taking a TKey has a string
 * twin for IComponentCollection that casts the name to TKey. Find compares key text ignoring case,
 * while the keyed members use the comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Ordered, keyed collection of application components (documents, windows, command bars and
  /// their items); base of the collections the application hands out.
  /// </summary>
  public abstract class ComponentCollection<TKey, TItem> : Collection<TItem>, IComponentCollection<TItem>
  {
    #region Fields

    private IApplication _application;

    private readonly IEqualityComparer<TKey> _comparer;

    #endregion

    #region Constructors

    protected ComponentCollection()
      : this(null, null)
    {
    }

    protected ComponentCollection(IEqualityComparer<TKey> comparer, IApplication application)
    {
      // A null comparer falls back to the default equality of TKey; for string keys that is
      // ordinal and case-sensitive.
      _comparer = comparer ?? EqualityComparer<TKey>.Default;
      _application = application;
    }

    #endregion

    #region Properties

    public IApplication Application
    {
      get { return _application; }
      set { _application = value; }
    }

    public TItem this[TKey key]
    {
      // A missing key throws KeyNotFoundException whose message is the key as text.
      get { return this.TryGetValue(key, out TItem item) ? item : throw new KeyNotFoundException(Convert.ToString(key)); }
    }

    TItem IComponentCollection<TItem>.this[string name]
    {
      // The cast through object succeeds only when TKey is string; with other key types these
      // string members throw InvalidCastException.
      get { return this[(TKey)(object)name]; }
    }

    #endregion

    #region Methods

    public bool ContainsKey(TKey key)
    {
      return this.TryGetValue(key, out TItem _);
    }

    bool IComponentCollection<TItem>.ContainsKey(string name)
    {
      return this.ContainsKey((TKey)(object)name);
    }

    public TComponent Find<TComponent>(string name) where TComponent : TItem
    {
      // Matches Convert.ToString of the key ignoring case. With string keys and the default
      // comparer, Find("file") finds an item keyed "File" although TryGetValue("file") would miss
      // it.
      return this.OfType<TComponent>().FirstOrDefault(item => string.Equals(Convert.ToString(this.GetKeyForItem(item)), name, StringComparison.OrdinalIgnoreCase));
    }

    public TComponent Find<TComponent>() where TComponent : TItem
    {
      return this.OfType<TComponent>().FirstOrDefault();
    }

    public int IndexOf(TKey key)
    {
      // Gives the position of the first item with the key, or -1 when no item has it.
      return this.TryGetValue(key, out TItem item) ? this.IndexOf(item) : -1;
    }

    int IComponentCollection<TItem>.IndexOf(string name)
    {
      return this.IndexOf((TKey)(object)name);
    }

    public bool TryGetValue(TKey key, out TItem value)
    {
      // Items are found by a search rather than a dictionary: separators and other unnamed items
      // share an empty key.
      value = default(TItem);

      foreach (TItem item in this)
      {
        // A null key never matches, so the search returns false; when keys repeat, the first item
        // in order wins.
        if (key != null && _comparer.Equals(this.GetKeyForItem(item), key))
        {
          value = item;
          return true;
        }
      }

      return false;
    }

    bool IComponentCollection<TItem>.TryGetValue(string name, out TItem value)
    {
      return this.TryGetValue((TKey)(object)name, out value);
    }

    protected abstract TKey GetKeyForItem(TItem item);

    #endregion
  }
}
