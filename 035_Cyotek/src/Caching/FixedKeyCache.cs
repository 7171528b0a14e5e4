using System;
using System.Collections.Generic;

namespace Cyotek.Caching
{
  /// <summary>
  /// Provides a simple fixed item cache class.
  /// </summary>
  /// <typeparam name="TKey">The key type utilized by the cache.</typeparam>
  /// <typeparam name="TValue">The value type stored within the cache.</typeparam>
  public class FixedKeyCache<TKey, TValue>
  {
    #region Constants

    /// <summary>
    /// Used when no capacity is given; it also sets the initial size of the dictionary and the
    /// queue.
    /// </summary>
    private const int _defaultCapacity = 200;

    #endregion

    #region Fields

    private readonly Dictionary<TKey, TValue> _dictionary;

    /// <summary>
    /// Keys in insertion order, giving first-in first-out eviction. Reads and overwrites do not
    /// reorder it, so this is not least-recently-used.
    /// </summary>
    private readonly Queue<TKey> _purgeQueue;

    private bool _autoDispose;

    private int _capacity;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FixedKeyCache{TKey, TValue}" /> class.
    /// </summary>
    public FixedKeyCache()
      : this(_defaultCapacity)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FixedKeyCache{TKey, TValue}" /> class.
    /// </summary>
    /// <param name="capacity">The capacity.</param>
    public FixedKeyCache(int capacity)
      : this(capacity, EqualityComparer<TKey>.Default)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FixedKeyCache{TKey, TValue}" /> class.
    /// </summary>
    /// <param name="comparer">The comparer.</param>
    public FixedKeyCache(IEqualityComparer<TKey> comparer)
      : this(_defaultCapacity, comparer)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FixedKeyCache{TKey, TValue}" /> class.
    /// </summary>
    /// <param name="capacity">The capacity.</param>
    /// <param name="comparer">The comparer.</param>
    /// <exception cref="System.ArgumentException">capacity - </exception>
    /// <exception cref="System.ArgumentNullException">comparer</exception>
    public FixedKeyCache(int capacity, IEqualityComparer<TKey> comparer)
    {
      if (capacity < 1)
      {
        throw new ArgumentException("Capacity must be greater than zero.", "capacity");
      }
      if (comparer == null)
      {
        throw new ArgumentNullException("comparer");
      }

      _capacity = capacity;
      _dictionary = new Dictionary<TKey, TValue>(_capacity, comparer);
      _purgeQueue = new Queue<TKey>(_capacity);
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets a value indicating whether this instance will attempt to dispose of purged items.
    /// </summary>
    /// <value>
    /// <c>true</c> if attempt to dispose of purged items; otherwise, <c>false</c>.
    /// </value>
    /// <remarks>Any values in the cache implementing the IDisposable interface will have their dispose code called when purged.</remarks>
    public bool AutoDispose
    {
      get { return _autoDispose; }
      set { _autoDispose = value; }
    }

    /// <summary>
    /// Gets or sets the capacity.
    /// </summary>
    /// <value>The capacity.</value>
    public int Capacity
    {
      get { return _capacity; }
      // Not validated, and the existing storage is not resized. Lowering the value only takes
      // effect through purging on the next new key.
      set { _capacity = value; }
    }

    /// <summary>
    /// Returns the number of items stored within the cache.
    /// </summary>
    /// <value>
    /// The number of items stored within the cache.
    /// </value>
    public int Count
    {
      get { return _dictionary.Count; }
    }

    #endregion

    #region Indexers
    /// <summary>
    /// Gets the value associated with the specified <paramref name="key" />.
    /// </summary>
    /// <value>
    /// The cached value.
    /// </value>
    /// <param name="key">The key to retrieve.</param>
    public TValue this[TKey key]
    {
      get { return _dictionary[key]; }
    }

    #endregion

    #region Methods
    /// <summary>
    /// Adds a value to the cache
    /// </summary>
    /// <param name="key">The key of the item.</param>
    /// <param name="item">The value to add.</param>
    public void Add(TKey key, TValue item)
    {
      // Overwriting an existing key keeps its place in the purge queue and does not dispose the
      // old value.
      if (_dictionary.ContainsKey(key))
      {
        _dictionary[key] = item;
      }
      else
      {
        // Room is made before the new key is enqueued, so the new item can never be the one that
        // is evicted.
        this.PurgeIfRequired();
        _purgeQueue.Enqueue(key);
        _dictionary.Add(key, item);
      }
    }

    /// <summary>
    /// Clears the cache.
    /// </summary>
    public void Clear()
    {
      // With AutoDispose on, every value is removed one by one so that it gets disposed. Without
      // it, values are only dropped.
      if (_autoDispose)
      {
        while (_purgeQueue.Count != 0)
        {
          this.Remove(_purgeQueue.Dequeue());
        }
      }

      // Still needed after the loop, because keys removed through Remove stay in the queue while
      // their entries leave the dictionary.
      _dictionary.Clear();
      _purgeQueue.Clear();
    }

    /// <summary>
    /// Determines whether the cache contains an item associated with the specified <paramref name="key"/>.
    /// </summary>
    /// <param name="key">The key of the item to check for.</param>
    /// <returns>
    /// <c>true</c> if the cache contains a value associated with the specified <paramref name="key"/>; otherwise, <c>false</c>.
    /// </returns>
    public bool Contains(TKey key)
    {
      return _dictionary.ContainsKey(key);
    }

    /// <summary>
    /// Removes the item associated with the specified <paramref name="key"/> from the cache.
    /// </summary>
    /// <param name="key">The key of the item to remove.</param>
    /// <returns>
    /// <c>true</c> if the item is successfully found and removed; otherwise, <c>false</c>.
    /// </returns>
    public bool Remove(TKey key)
    {
      TValue item;
      bool result;

      result = this.TryGetValue(key, out item);

      if (result)
      {
        // The key is left in the purge queue. When it is dequeued later, Remove finds nothing and
        // returns false.
        _dictionary.Remove(key);

        if (_autoDispose)
        {
          IDisposable disposable;

          disposable = item as IDisposable;

          if (disposable != null)
          {
            disposable.Dispose();
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Gets the value associated with the specified <paramref name="key"/>.
    /// </summary>
    /// <param name="key">The key of the value to get.</param>
    /// <param name="value">When this method returns, contains the value associated with the specified <paramref name="key"/>, if <paramref name="key"/> is found; otherwise, the default value for the type of the value parameter.</param>
    /// <returns>
    /// <c>true</c> if the <paramref name="key"/> was found; otherwise, <c>false</c>.
    /// </returns>
    public bool TryGetValue(TKey key, out TValue value)
    {
      return _dictionary.TryGetValue(key, out value);
    }

    /// <summary>
    /// Determines whether the cache needs to be purged and removes items until it has space to store more items.
    /// </summary>
    private void PurgeIfRequired()
    {
      // Uses >= so that one slot is free for the caller's Add. With capacity 3 and 3 items, one
      // key is dequeued. Stale queue keys may be dequeued without freeing a slot, so the loop
      // continues until the count falls.
      while (_dictionary.Count >= _capacity)
      {
        TKey key;

        key = _purgeQueue.Dequeue();
        this.Remove(key);
      }
    }

    #endregion
  }
}
