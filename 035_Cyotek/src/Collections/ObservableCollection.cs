/*
 * Wraps an IList<TValue> so that every add, insert, remove, replace and clear made through this
 * class raises a CollectionChanged event, and it subscribes to PropertyChanged on items that
 * implement INotifyPropertyChanged so their changes are relayed as ItemPropertyChanged. Public
 * mutators validate their arguments, then route through the virtual InsertItem, RemoveItem,
 * SetItem and ClearItems, which update the list, hook or unhook item events, and raise the
 * notification. While the lock count is non-zero, collection changes are folded into a pending
 * ChangeType mask, and RaiseDeferredEvents later raises them as one combined event. All handlers
 * live in one lazily created EventHandlerList, keyed by static objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Cyotek.Collections
{
  /// <summary>
  /// Provides IList implementation with built-in support for INotifyCollectionChanged, INotifyPropertyChanged,
  /// INotifyItemPropertyChanged event arguments.
  /// </summary>
  /// <typeparam name="TValue">The type of elements in the collection.</typeparam>
  /// <remarks>
  /// The implementation will raise collection changed events if items are added or removed from the collection. If the items stored in
  /// the collection implement <see cref="INotifyPropertyChanged"/> it will also raise item property changed events.
  /// </remarks>
  public class ObservableCollection<TValue> : IList<TValue>, IList, IReadOnlyList<TValue>, INotifyPropertyChanged, IObservableObject
  {
    #region Static Fields

    /// <summary>
    /// Key objects that identify each event's delegate inside the shared EventHandlerList.
    /// </summary>
    private static readonly object _collectionChangedKey = new object();

    private static readonly object _itemPropertyChangedKey = new object();

    private static readonly object _propertyChangedKey = new object();

    #endregion

    #region Instance Fields

    /// <summary>
    /// The backing list. When it is passed to the constructor it is wrapped as-is, so changes made
    /// to it directly raise no events.
    /// </summary>
    private readonly IList<TValue> _list;

    /// <summary>
    /// Non-zero while updates are locked. It is exposed through IObservableObject.LockCount, and
    /// while it is above zero the collection notifications are recorded instead of raised.
    /// </summary>
    private int _lockCount;

    /// <summary>
    /// Set when a notification was held back, and cleared by RaiseDeferredEvents once it has raised
    /// the deferred event.
    /// </summary>
    private bool _pendingEvents;

    /// <summary>
    /// ChangeType flags accumulated while locked. For example, an insert followed by a remove
    /// leaves Insert|Remove, which is later raised as a single event.
    /// </summary>
    private ChangeType _pendingNotificationMask;

    private EventHandlerList _events;

    #endregion

    #region Public Events

    [Category("Property Changed")]
    public event EventHandler<ObservableCollectionChangedEventArgs<TValue>> CollectionChanged
    {
      add { this.Events.AddHandler(_collectionChangedKey, value); }
      remove { this.Events.RemoveHandler(_collectionChangedKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler<PropertyChangedEventArgs<TValue>> ItemPropertyChanged
    {
      add { this.Events.AddHandler(_itemPropertyChangedKey, value); }
      remove { this.Events.RemoveHandler(_itemPropertyChangedKey, value); }
    }

    #endregion

    #region Constructors

    public ObservableCollection()
    {
      _list = new List<TValue>();
    }

    public ObservableCollection(int capacity)
    {
      _list = new List<TValue>(capacity);
    }

    public ObservableCollection(IList<TValue> list)
    {
      if (list == null)
      {
        throw new ArgumentNullException(nameof(list));
      }

      _list = list;
    }

    /// <summary>
    /// Items go through AddRange, and so through Add, which means a null element throws
    /// ArgumentNullException part way through.
    /// </summary>
    public ObservableCollection(IEnumerable<TValue> items)
      : this()
    {
      this.AddRange(items);
    }

    #endregion

    #region Properties

    [Category("Property Changed")]
    public event PropertyChangedEventHandler PropertyChanged
    {
      add { this.Events.AddHandler(_propertyChangedKey, value); }
      remove { this.Events.RemoveHandler(_propertyChangedKey, value); }
    }

    protected EventHandlerList Events
    {
      // Created on first use, so a collection that never gets a subscriber never allocates the
      // list.
      get { return _events ?? (_events = new EventHandlerList()); }
    }

    protected IList<TValue> Items
    {
      get { return _list; }
    }

    #endregion

    #region Public Methods

    public void AddRange(IEnumerable<TValue> collection)
    {
      foreach (TValue item in collection)
      {
        this.Add(item);
      }
    }

    /// <summary>
    /// Each item goes in after the previous one, so the input order is kept. For example, inserting
    /// [a, b] at index 2 puts a at 2 and b at 3.
    /// </summary>
    public void InsertRange(int index, IEnumerable<TValue> collection)
    {
      foreach (TValue item in collection)
      {
        this.Insert(index, item);
        index++;
      }
    }

    /// <summary>
    /// The input is copied to an array first, so a range taken from this same collection can be
    /// removed without changing it while it is being enumerated. Each Remove takes out only the
    /// first equal item.
    /// </summary>
    public void RemoveRange(IEnumerable<TValue> collection)
    {
      foreach (TValue item in collection.ToArray())
      {
        this.Remove(item);
      }
    }

    public void Sort()
    {
      this.Sort(Comparer<TValue>.Default);
    }

    public void Sort(IComparer<TValue> comparer)
    {
      this.Sort(0, _list.Count, comparer);
    }

    /// <summary>
    /// Requires the backing list to be a List&lt;TValue&gt; because of the cast. An empty list is
    /// left untouched.
    /// </summary>
    public void Sort(Comparison<TValue> comparison)
    {
      if (comparison == null)
      {
        throw new ArgumentNullException(nameof(comparison));
      }

      if (_list.IsReadOnly)
      {
        throw new NotSupportedException(Resources.WriteOperationNotSupported);
      }

      if (_list.Count > 0)
      {
        ((List<TValue>)_list).Sort(comparison);
      }
    }

    /// <summary>
    /// The bounds rule is index + count &lt;= Count. For example, with 5 items, index 3 and count 3
    /// fails, while index 3 and count 2 sorts the last two items.
    /// </summary>
    public void Sort(int index, int count, IComparer<TValue> comparer)
    {
      if (_list.IsReadOnly)
      {
        throw new NotSupportedException(Resources.WriteOperationNotSupported);
      }

      if (comparer == null)
      {
        throw new ArgumentNullException(nameof(comparer));
      }

      if (index < 0)
      {
        throw new ArgumentException(Resources.IndexLessThanZero, nameof(index));
      }

      if (count < 0)
      {
        throw new ArgumentException(Resources.CountLessThanZero, nameof(count));
      }

      if (_list.Count - index < count)
      {
        throw new ArgumentException(Resources.InvalidOffLen);
      }

      ((List<TValue>)_list).Sort(index, count, comparer);
    }

    /// <summary>
    /// An empty collection returns a zero-length array without calling CopyTo.
    /// </summary>
    public TValue[] ToArray()
    {
      int length = _list.Count;
      TValue[] items = new TValue[length];

      if (length != 0)
      {
        this.CopyTo(items, 0);
      }

      return items;
    }

    /// <summary>
    /// Contains is checked against the collection as it grows, so duplicates within the input are
    /// added only once. For example, [a, a] added to an empty collection yields [a].
    /// </summary>
    public void TryAddRange(IEnumerable<TValue> collection)
    {
      foreach (TValue item in collection)
      {
        if (!this.Contains(item))
        {
          this.Add(item);
        }
      }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Unhooks every item's PropertyChanged before clearing, so removed items no longer relay
    /// changes. A single Clear notification is raised, carrying no index or item.
    /// </summary>
    protected virtual void ClearItems()
    {
      int count = _list.Count;

      if (count != 0)
      {
        for (int i = count - 1; i >= 0; i--)
        {
          this.RemoveItemEvents(_list[i]);
        }
      }

      _list.Clear();
      this.OnCollectionChanged(new ObservableCollectionChangedEventArgs<TValue>(ChangeType.Clear));
    }

    protected virtual void InsertItem(int index, TValue item)
    {
      // The item is inserted before its events are hooked and before the notification, so handlers
      // see the new state and the index in the event args is valid.
      _list.Insert(index, item);
      this.AddItemEvents(item);
      this.OnCollectionChanged(new ObservableCollectionChangedEventArgs<TValue>(ChangeType.Insert, index, item));
    }

    /// <summary>
    /// The item is read before RemoveAt so that it can be unhooked and reported in the event along
    /// with its former index.
    /// </summary>
    protected virtual void RemoveItem(int index)
    {
      TValue item = this[index];

      this.RemoveItemEvents(item);
      _list.RemoveAt(index);
      this.OnCollectionChanged(new ObservableCollectionChangedEventArgs<TValue>(ChangeType.Remove, index, item));
    }

    /// <summary>
    /// The old item is unhooked before it is overwritten. The Replace event carries the new item,
    /// not the one it replaced.
    /// </summary>
    protected virtual void SetItem(int index, TValue item)
    {
      this.RemoveItemEvents(this[index]);
      _list[index] = item;
      this.AddItemEvents(item);
      this.OnCollectionChanged(new ObservableCollectionChangedEventArgs<TValue>(ChangeType.Replace, index, item));
    }

    #endregion

    #region IList<TValue> Members

    public TValue this[int index]
    {
      get { return _list[index]; }
      set
      {
        // A null value is rejected the same way Add and Insert reject it.
        if (value == null)
        {
          throw new ArgumentNullException(nameof(value));
        }

        if (_list.IsReadOnly)
        {
          throw new NotSupportedException(Resources.WriteOperationNotSupported);
        }

        // Replacement needs an existing slot, so index must be in 0..Count-1.
        if (index < 0 || index >= _list.Count)
        {
          throw new ArgumentOutOfRangeException(nameof(index), index, Resources.IndexOutOfRange);
        }

        this.SetItem(index, value);
      }
    }

    public void Add(TValue item)
    {
      if (_list.IsReadOnly)
      {
        throw new NotSupportedException(Resources.WriteOperationNotSupported);
      }

      if (item == null)
      {
        throw new ArgumentNullException(nameof(item));
      }

      // Appending is an insert at index Count, so it raises an Insert event that reports that
      // index.
      this.InsertItem(_list.Count, item);
    }

    public void Clear()
    {
      if (_list.IsReadOnly)
      {
        throw new NotSupportedException(Resources.WriteOperationNotSupported);
      }

      this.ClearItems();
    }

    public bool Contains(TValue item)
    {
      return _list.Contains(item);
    }

    public void CopyTo(TValue[] array, int index)
    {
      _list.CopyTo(array, index);
    }

    public IEnumerator<TValue> GetEnumerator()
    {
      return _list.GetEnumerator();
    }

    public int IndexOf(TValue item)
    {
      return _list.IndexOf(item);
    }

    public void Insert(int index, TValue item)
    {
      if (item == null)
      {
        throw new ArgumentNullException(nameof(item));
      }

      if (_list.IsReadOnly)
      {
        throw new NotSupportedException(Resources.WriteOperationNotSupported);
      }

      // Unlike RemoveAt and the indexer, index == Count is allowed here, and it appends.
      if (index < 0 || index > _list.Count)
      {
        throw new ArgumentOutOfRangeException(nameof(index), index, Resources.IndexOutOfRange);
      }

      this.InsertItem(index, item);
    }

    public bool Remove(TValue item)
    {
      bool result;

      if (_list.IsReadOnly)
      {
        throw new NotSupportedException(Resources.WriteOperationNotSupported);
      }

      // Only the first item equal to the argument is removed. The method returns false without
      // raising an event when no item matches.
      int index = _list.IndexOf(item);

      if (index == -1)
      {
        result = false;
      }
      else
      {
        this.RemoveItem(index);

        result = true;
      }

      return result;
    }

    public void RemoveAt(int index)
    {
      if (_list.IsReadOnly)
      {
        throw new NotSupportedException(Resources.WriteOperationNotSupported);
      }

      if (index < 0 || index >= _list.Count)
      {
        throw new ArgumentOutOfRangeException(nameof(index), index, Resources.IndexOutOfRange);
      }

      this.RemoveItem(index);
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return _list.GetEnumerator();
    }

    #endregion

    #region ICollection<TValue> Members

    public int Count
    {
      get { return _list.Count; }
    }

    public bool IsReadOnly
    {
      get { return _list.IsReadOnly; }
    }

    #endregion

    #region ICollection Interface

    /// <summary>
    /// Copies element by element with Array.SetValue, so the array may have any element type that
    /// can hold TValue.
    /// </summary>
    void ICollection.CopyTo(Array array, int index)
    {
      for (int i = 0; i < _list.Count; i++)
      {
        array.SetValue(_list[i], index + i);
      }
    }

    #endregion

    #region Event Members

    /// <summary>
    /// Items that do not implement INotifyPropertyChanged are stored without any subscription.
    /// </summary>
    protected virtual void AddItemEvents(TValue item)
    {
      if (item is INotifyPropertyChanged)
      {
        ((INotifyPropertyChanged)item).PropertyChanged += this.OnItemPropertyChanged;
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
    /// Converts an item's own PropertyChanged into ItemPropertyChanged, casting the sender back to
    /// TValue and keeping the property name.
    /// </summary>
    private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnItemPropertyChanged(new PropertyChangedEventArgs<TValue>(e.PropertyName, (TValue)sender));
    }

    protected virtual void OnCollectionChanged(ObservableCollectionChangedEventArgs<TValue> e)
    {
      // An event is raised only when unlocked and once a handler list exists. Otherwise its
      // ChangeType is OR-ed into the pending mask, and the if-check adds each flag only once.
      if (_lockCount == 0 && _events != null)
      {
        EventHandler<ObservableCollectionChangedEventArgs<TValue>> list = this.Events[_collectionChangedKey] as EventHandler<ObservableCollectionChangedEventArgs<TValue>>;

        list?.Invoke(this, e);
      }
      else
      {
        if ((_pendingNotificationMask & e.ChangeType) == 0)
        {
          _pendingNotificationMask |= e.ChangeType;
          _pendingEvents = true;
        }
      }
    }

    /// <summary>
    /// Item property changes are raised only when unlocked. They are not recorded for later.
    /// </summary>
    protected virtual void OnItemPropertyChanged(PropertyChangedEventArgs<TValue> e)
    {
      if (_lockCount == 0 && _events != null)
      {
        EventHandler<PropertyChangedEventArgs<TValue>> list = this.Events[_itemPropertyChangedKey] as EventHandler<PropertyChangedEventArgs<TValue>>;

        list?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Assigns and raises PropertyChanged only when the default equality comparer sees a
    /// difference. For example, setting 3 over 3 returns false and raises nothing.
    /// </summary>
    protected bool UpdateAssignment<T>(ref T value, T newValue, string propertyName)
    {
      bool result = !EqualityComparer<T>.Default.Equals(value, newValue);

      if (result)
      {
        value = newValue;

        this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
      }

      return result;
    }

    /// <summary>
    /// Like the overload above, but function receives the old and new values after the field has
    /// been updated and before PropertyChanged is raised.
    /// </summary>
    protected bool UpdateAssignment<T>(ref T value, T newValue, string propertyName, Action<T, T> function)
    {
      bool result = !EqualityComparer<T>.Default.Equals(value, newValue);

      if (result)
      {
        T oldValue = value;
        value = newValue;
        function?.Invoke(oldValue, newValue);

        this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
      }

      return result;
    }

    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (_lockCount == 0 && _events != null)
      {
        PropertyChangedEventHandler list = this.Events[_propertyChangedKey] as PropertyChangedEventHandler;

        list?.Invoke(this, e);
      }
      else
      {
        // While locked, a property change only sets the pending flag. It leaves the mask alone, so
        // RaiseDeferredEvents later reports it as a general property change.
        _pendingEvents = true;
      }
    }

    #endregion

    #region IList Members

    int IList.Add(object value)
    {
      // Values that are not TValue are rejected with ArgumentException. The return value is found
      // again with IndexOf after the add.
      if (value is TValue)
      {
        TValue item = (TValue)value;

        this.Add(item);

        return this.IndexOf(item);
      }
      else
      {
        throw new ArgumentException(Resources.IncompatibleValue, nameof(value));
      }
    }

    bool IList.Contains(object value)
    {
      bool result;

      // A value of the wrong type is simply reported as absent.
      if (value is TValue)
      {
        TValue item = (TValue)value;
        result = this.Contains(item);
      }
      else
      {
        result = false;
      }

      return result;
    }

    int IList.IndexOf(object value)
    {
      if (value is TValue)
      {
        TValue item = (TValue)value;
        return this.IndexOf(item);
      }

      return -1;
    }

    void IList.Insert(int index, object value)
    {
      if (value is TValue)
      {
        TValue item = (TValue)value;
        this.Insert(index, item);
      }
      else
      {
        throw new ArgumentException(Resources.IncompatibleValue, nameof(value));
      }
    }

    void IList.Remove(object value)
    {
      if (value is TValue)
      {
        TValue item = (TValue)value;
        this.Remove(item);
      }
      else
      {
        throw new ArgumentException(Resources.IncompatibleValue, nameof(value));
      }
    }

    #endregion

    #region IList Interface

    bool IList.IsFixedSize
    {
      get { return false; }
    }

    #endregion

    #region ICollection Interface

    object ICollection.SyncRoot
    {
      get { return this; }
    }

    bool ICollection.IsSynchronized
    {
      get { return false; }
    }

    #endregion

    #region IList Interface

    object IList.this[int index]
    {
      get { return this[index]; }
      set
      {
        if (value is TValue)
        {
          TValue item = (TValue)value;
          this[index] = item;
        }
        else
        {
          throw new ArgumentException(Resources.IncompatibleValue, nameof(value));
        }
      }
    }

    #endregion

    private void RaiseDeferredEvents()
    {
      // Does nothing while still locked or when nothing is pending. With no collection flags
      // recorded it raises PropertyChanged with a null name, which by convention means all
      // properties; otherwise it raises one CollectionChanged that carries the combined mask, with
      // no index or item.
      if (_pendingEvents && _lockCount == 0)
      {
        if (_pendingNotificationMask == ChangeType.None)
        {
          this.OnPropertyChanged(new PropertyChangedEventArgs(null));
        }
        else
        {
          this.OnCollectionChanged(new ObservableCollectionChangedEventArgs<TValue>(_pendingNotificationMask));
          // The mask is reset only after the event has been raised, so the deferred args still
          // hold every recorded flag.
          _pendingNotificationMask = ChangeType.None;
        }

        _pendingEvents = false;
      }
    }
    
    /// <summary>
    /// Hands this collection to ObservableUpdateLock, which works through the IObservableObject
    /// members below.
    /// </summary>
    public virtual IDeferredObservable LockUpdates()
    {
      return new ObservableUpdateLock(this);
    }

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
