/*
 * Wraps an IDictionary<TKey, TValue> so that adds, replacements, removals and clears made through
 * this class raise CollectionChanged, each followed by a PropertyChanged with a null name. Values
 * that implement INotifyPropertyChanged are subscribed while they are stored, and their changes
 * are relayed as ItemPropertyChanged with the key that holds them. As in the list version, a
 * non-zero lock count turns collection changes into a pending ChangeType mask that
 * RaiseDeferredEvents later raises as one event. Handlers live in a lazily created
 * EventHandlerList keyed by static objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Cyotek.Collections
{
  /// <summary>
  /// Provides IDictionary implementation with built-in support for INotifyCollectionChanged, INotifyPropertyChanged,
  /// INotifyItemPropertyChanged event arguments.
  /// </summary>
  /// <typeparam name="TKey">The type of the keys in the dictionary.</typeparam>
  /// <typeparam name="TValue">The type of elements in the collection.</typeparam>
  /// <remarks>
  /// <para>
  /// The implementation will raise collection changed events if items are added or removed from the collection, it will
  /// also raise property changed events for the standard <see cref="Count"/> and <see cref="IsReadOnly"/>, and the index <c>Item[TKey]</c>. If the items stored in the collection implement
  /// <see cref="INotifyPropertyChanged"/> it will also raise item property changed events.
  /// </para>
  /// <para>
  /// The events are designed to resemble the chain of events provided by ObservableCollection.
  /// </para>
  /// </remarks>
  /// <see cref="ObservableCollection{TValue}"/>
  public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IObservableObject, INotifyPropertyChanged
  {
    #region Constants

    private static readonly object _collectionChangedKey = new object();

    private static readonly object _itemPropertyChangedKey = new object();

    private static readonly object _itemPropertyChangingKey = new object();

    private static readonly object _propertyChangedKey = new object();

    #endregion

    #region Instance Fields

    /// <summary>
    /// The given dictionary is wrapped, not copied. Changes made to it directly bypass every
    /// notification.
    /// </summary>
    private readonly IDictionary<TKey, TValue> _dictionary;

    private EventHandlerList _events;

    private bool _pendingEvents;

    private int _lockCount;

    /// <summary>
    /// ChangeType flags collected while locked. For example, Add followed by Clear leaves
    /// Insert|Clear.
    /// </summary>
    private ChangeType _pendingNotificationMask;

    #endregion

    #region Public Events

    [Category("Property Changed")]
    public event EventHandler<ObservableDictionaryCollectionChangedEventArgs<TKey, TValue>> CollectionChanged
    {
      add { this.Events.AddHandler(_collectionChangedKey, value); }
      remove { this.Events.RemoveHandler(_collectionChangedKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler<ObservableDictionaryPropertyChangedEventArgs<TKey, TValue>> ItemPropertyChanged
    {
      add { this.Events.AddHandler(_itemPropertyChangedKey, value); }
      remove { this.Events.RemoveHandler(_itemPropertyChangedKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler<ObservableDictionaryPropertyChangedEventArgs<TKey, TValue>> ItemPropertyChanging
    {
      add { this.Events.AddHandler(_itemPropertyChangingKey, value); }
      remove { this.Events.RemoveHandler(_itemPropertyChangingKey, value); }
    }

    [Category("Property Changed")]
    public event PropertyChangedEventHandler PropertyChanged
    {
      add { this.Events.AddHandler(_propertyChangedKey, value); }
      remove { this.Events.RemoveHandler(_propertyChangedKey, value); }
    }

    #endregion

    #region Constructors

    public ObservableDictionary()
    {
      _dictionary = new Dictionary<TKey, TValue>();
    }

    public ObservableDictionary(IDictionary<TKey, TValue> dictionary)
    {
      _dictionary = dictionary;
    }

    #endregion

    #region Event Handling

    protected virtual void AddItemEvents(TValue item)
    {
      if (item is INotifyPropertyChanged)
      {
        ((INotifyPropertyChanged)item).PropertyChanged += this.OnItemPropertyChanged;
      }
    }

    protected virtual void OnCollectionChanged(ObservableDictionaryCollectionChangedEventArgs<TKey, TValue> e)
    {
      // When unlocked, raises CollectionChanged and then a PropertyChanged with a null property
      // name, so listeners treat every property as changed. When locked, it records the flag and
      // the pending state instead.
      if (_lockCount == 0)
      {
        EventHandler<ObservableDictionaryCollectionChangedEventArgs<TKey, TValue>> handler;

        handler = (EventHandler<ObservableDictionaryCollectionChangedEventArgs<TKey, TValue>>)this.Events[_collectionChangedKey];

        handler?.Invoke(this, e);

        this.OnPropertyChanged(new ObservableDictionaryPropertyChangedEventArgs<TKey, TValue>(null, default(TKey), default(TValue)));
      }
      else
      {
        if ((_pendingNotificationMask & e.ChangeType) == 0)
        {
          _pendingEvents = true;
          _pendingNotificationMask |= e.ChangeType;
        }
      }
    }

    protected virtual void OnItemPropertyChanged(ObservableDictionaryPropertyChangedEventArgs<TKey, TValue> e)
    {
      if (_lockCount == 0)
      {
        EventHandler<ObservableDictionaryPropertyChangedEventArgs<TKey, TValue>> handler;

        handler = (EventHandler<ObservableDictionaryPropertyChangedEventArgs<TKey, TValue>>)this.Events[_itemPropertyChangedKey];

        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Raises ItemPropertyChanging only when unlocked, in the same way as ItemPropertyChanged.
    /// </summary>
    protected virtual void OnItemPropertyChanging(ObservableDictionaryPropertyChangedEventArgs<TKey, TValue> e)
    {
      if (_lockCount == 0)
      {
        EventHandler<ObservableDictionaryPropertyChangedEventArgs<TKey, TValue>> handler;

        handler = (EventHandler<ObservableDictionaryPropertyChangedEventArgs<TKey, TValue>>)this.Events[_itemPropertyChangingKey];

        handler?.Invoke(this, e);
      }
    }

    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      // While locked, this notification is dropped rather than marked as pending.
      if (_lockCount == 0)
      {
        PropertyChangedEventHandler handler = (PropertyChangedEventHandler)this.Events[_propertyChangedKey];

        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Runs only when something is pending and the lock count is zero. A non-empty mask is raised
    /// as one CollectionChanged, which also produces the trailing PropertyChanged; otherwise only a
    /// general PropertyChanged is raised.
    /// </summary>
    protected virtual void RaiseDeferredEvents()
    {
      if (_pendingEvents && _lockCount == 0)
      {
        if (_pendingNotificationMask != ChangeType.None)
        {
          this.OnCollectionChanged(new ObservableDictionaryCollectionChangedEventArgs<TKey, TValue>(_pendingNotificationMask));
          _pendingNotificationMask = ChangeType.None;
        }
        else
        {
          this.OnPropertyChanged(new ObservableDictionaryPropertyChangedEventArgs<TKey, TValue>(null, default(TKey), default(TValue)));
        }

        _pendingEvents = false;
      }
    }

    protected virtual void RemoveItemEvents(TValue item)
    {
      if (item is INotifyPropertyChanged)
      {
        ((INotifyPropertyChanged)item).PropertyChanged -= this.OnItemPropertyChanged;
      }
    }

    /// <summary>
    /// If the item already raised dictionary-specific args, their key and item are reused.
    /// Otherwise the key is looked up with DictionaryHelper.FindKeyForValue. When the sender is not
    /// a TValue and no dictionary args were supplied, nothing is raised.
    /// </summary>
    private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      ObservableDictionaryPropertyChangedEventArgs<TKey, TValue> args = e as ObservableDictionaryPropertyChangedEventArgs<TKey, TValue>;

      if (args == null && sender is TValue)
      {
        TValue item = (TValue)sender;
        TKey key = DictionaryHelper.FindKeyForValue(this, item);

        args = new ObservableDictionaryPropertyChangedEventArgs<TKey, TValue>(e.PropertyName, key, item);
      }

      if (args != null)
      {
        this.OnItemPropertyChanged(new ObservableDictionaryPropertyChangedEventArgs<TKey, TValue>(e.PropertyName, args.Key, args.Item));
      }
    }

    #endregion

    #region Properties

    protected EventHandlerList Events
    {
      get { return _events ?? (_events = new EventHandlerList()); }
    }

    #endregion

    #region Public Methods

    public virtual IDeferredObservable LockUpdates()
    {
      return new ObservableUpdateLock(this);
    }

    #endregion

    #region IDictionary<TKey,TValue> Members

    public TValue this[TKey key]
    {
      get
      {
        TValue value;

        // A missing key returns default(TValue) instead of throwing.
        if (!_dictionary.TryGetValue(key, out value))
        {
          value = default(TValue);
        }

        return value;
      }
      // Works both as an insert and as an overwrite. Only an existing value is unhooked, and the
      // event is always reported as Replace, even when the key was new.
      set
      {
        TValue oldValue;

        if (this.TryGetValue(key, out oldValue))
        {
          this.RemoveItemEvents(oldValue);
        }

        _dictionary[key] = value;
        this.AddItemEvents(value);

        this.OnCollectionChanged(new ObservableDictionaryCollectionChangedEventArgs<TKey, TValue>(ChangeType.Replace, key, value));
      }
    }

    public void Add(TKey key, TValue value)
    {
      // Routes through the pair overload so that both Add methods hook events and notify the same
      // way.
      this.Add(new KeyValuePair<TKey, TValue>(key, value));
    }

    public bool ContainsKey(TKey key)
    {
      return _dictionary.ContainsKey(key);
    }

    public ICollection<TKey> Keys
    {
      get { return _dictionary.Keys; }
    }

    public bool Remove(TKey key)
    {
      TValue value;
      bool result;

      // The value is looked up first so that its PropertyChanged subscription can be removed. A
      // missing key returns false without raising an event.
      if (this.TryGetValue(key, out value))
      {
        this.RemoveItemEvents(value);
        result = _dictionary.Remove(key);
        this.OnCollectionChanged(new ObservableDictionaryCollectionChangedEventArgs<TKey, TValue>(ChangeType.Remove, key, value));
      }
      else
      {
        result = false;
      }

      return result;
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
      return _dictionary.TryGetValue(key, out value);
    }

    public ICollection<TValue> Values
    {
      get { return _dictionary.Values; }
    }

    #endregion

    #region ICollection<KeyValuePair<TKey,TValue>> Members

    public void Add(KeyValuePair<TKey, TValue> item)
    {
      // The underlying Add runs first, so a duplicate key throws before any subscription is made
      // or any event is raised.
      _dictionary.Add(item);
      this.AddItemEvents(item.Value);

      this.OnCollectionChanged(new ObservableDictionaryCollectionChangedEventArgs<TKey, TValue>(ChangeType.Insert, item.Key, item.Value));
    }

    public void Clear()
    {
      // Raises a Clear event with default key and item.
      _dictionary.Clear();
      this.OnCollectionChanged(new ObservableDictionaryCollectionChangedEventArgs<TKey, TValue>(ChangeType.Clear));
    }

    public bool Contains(KeyValuePair<TKey, TValue> item)
    {
      return _dictionary.Contains(item);
    }

    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
    {
      _dictionary.CopyTo(array, arrayIndex);
    }

    public int Count
    {
      get { return _dictionary.Count; }
    }

    public bool IsReadOnly
    {
      get { return _dictionary.IsReadOnly; }
    }

    public bool Remove(KeyValuePair<TKey, TValue> item)
    {
      // The value is unhooked and a Remove event is raised whatever the underlying Remove returns.
      this.RemoveItemEvents(item.Value);
      bool result = _dictionary.Remove(item);
      this.OnCollectionChanged(new ObservableDictionaryCollectionChangedEventArgs<TKey, TValue>(ChangeType.Remove, item.Key, item.Value));

      return result;
    }

    #endregion

    #region IEnumerable<KeyValuePair<TKey,TValue>> Members

    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
    {
      return _dictionary.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return _dictionary.GetEnumerator();
    }

    #endregion

    #region IObservableObject Members

    void IObservableObject.RaiseDeferredEvents()
    {
      this.RaiseDeferredEvents();
    }

    bool IObservableObject.IsUpdatePending
    {
      get { return _pendingEvents; }
      set { _pendingEvents = value; }
    }

    int IObservableObject.LockCount
    {
      get { return _lockCount; }
      set { _lockCount = value; }
    }

    #endregion
  }
}
