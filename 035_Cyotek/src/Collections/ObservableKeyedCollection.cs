using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Cyotek.Collections
{
  /// <summary>
  /// Provides the abstract base class for a collection of items that can be individually accessed by key and which exposes events and supports postponed notifications.
  /// </summary>
  /// <typeparam name="TKey">The type of the key.</typeparam>
  /// <typeparam name="TValue">The type of elements in the collection.</typeparam>
  public abstract class ObservableKeyedCollection<TKey, TValue> : KeyedCollection<TKey, TValue>, IObservableObject, INotifyPropertyChanged
  {
    #region Static Fields

    /// <summary>
    /// Each event is stored in the shared handler list under its own static key object, so the four
    /// events never collide and an instance with no subscribers allocates no list.
    /// </summary>
    private static readonly object _collectionChangedEvent = new object();

    private static readonly object _itemPropertyChangedEvent = new object();

    private static readonly object _itemPropertyChangingEvent = new object();

    private static readonly object _propertyChangedEvent = new object();

    #endregion

    #region Instance Fields

    /// <summary>
    /// Created lazily by the Events property; stays null until the first handler is attached or an
    /// event is raised.
    /// </summary>
    private EventHandlerList _events;

    /// <summary>
    /// Set while notifications are locked so that RaiseDeferredEvents knows something happened;
    /// cleared once the deferred events are raised.
    /// </summary>
    private bool _isUpdatePending;

    /// <summary>
    /// Nesting depth of update locks. Every notification is raised only while this is zero.
    /// </summary>
    private int _lockCount;

    /// <summary>
    /// Bitwise union of the change types suppressed during a lock. For example, an Insert followed
    /// by a Remove leaves Insert|Remove, which is reported later as one combined change.
    /// </summary>
    private ChangeType _updateChangeType;

    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="ObservableKeyedCollection{TKey,TValue}"/> class, utilizing the default equality comparer.
    /// </summary>
    protected ObservableKeyedCollection()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ObservableKeyedCollection{TKey,TValue}"/> class, utilizing the specified equality comparer.
    /// </summary>
    /// <param name="comparer">The equality comparer to use when comparing keys, or null to use the default <see cref="EqualityComparer{T}"/> for the type of the key.</param>
    protected ObservableKeyedCollection(IEqualityComparer<TKey> comparer) : base(comparer)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ObservableKeyedCollection{TKey,TValue}"/> class, using the specified equality comparer, and switches to dictionary usage when the collection contains more than a specified number of elements.
    /// </summary>
    /// <param name="comparer">The equality comparer to use when comparing keys, or null to use the default <see cref="EqualityComparer{T}"/> for the type of the key.</param>
    /// <param name="dictionaryCreationThreshold">The number of elements the collection can hold without creating a dictionary, or –1 to specify that a dictionary is never created, or 0 to specify that a dictionary is always created.</param>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <para><paramref name="dictionaryCreationThreshold"/> is less than –1.</para>
    /// </exception>
    protected ObservableKeyedCollection(IEqualityComparer<TKey> comparer, int dictionaryCreationThreshold) : base(comparer, dictionaryCreationThreshold)
    {
    }

    #endregion

    #region Events

    #region CollectionChanged
    /// <summary>
    /// Occurs when an item is added, removed, or replaced, or when the list is cleared.
    /// </summary>

    [Category("Property Changed")]
    public event EventHandler<ObservableKeyedCollectionChangedEventArgs<TValue>> CollectionChanged
    {
      add
      {
        this.Events.AddHandler(_collectionChangedEvent, value);
      }
      remove
      {
        this.Events.RemoveHandler(_collectionChangedEvent, value);
      }
    }
    #endregion

    #region ItemPropertyChanged
    /// <summary>
    /// Occurs as an item within the collection is changed.
    /// </summary>

    [Category("Property Changed")]
    public event EventHandler<PropertyChangedEventArgs<TValue>> ItemPropertyChanged
    {
      add
      {
        this.Events.AddHandler(_itemPropertyChangedEvent, value);
      }
      remove
      {
        this.Events.RemoveHandler(_itemPropertyChangedEvent, value);
      }
    }
    #endregion

    #region ItemPropertyChanging
    /// <summary>
    /// Occurs as an item within the collection is changing.
    /// </summary>

    [Category("Property Changed")]
    public event EventHandler<PropertyChangedEventArgs<TValue>> ItemPropertyChanging
    {
      add
      {
        this.Events.AddHandler(_itemPropertyChangingEvent, value);
      }
      remove
      {
        this.Events.RemoveHandler(_itemPropertyChangingEvent, value);
      }
    }
    #endregion

    #region PropertyChanged
    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    [Category("Property Changed")]
    public event PropertyChangedEventHandler PropertyChanged
    {
      add
      {
        this.Events.AddHandler(_propertyChangedEvent, value);
      }
      remove
      {
        this.Events.RemoveHandler(_propertyChangedEvent, value);
      }
    }
    #endregion

    #endregion

    #region Properties
    /// <summary>
    /// Gets the list of event handlers that are attached to this <see cref="ObservableKeyedCollection{TKey,TValue}"/> instance.
    /// </summary>
    /// <value>
    /// A <see cref="T:System.ComponentModel.EventHandlerList" /> that provides the delegates for this object.
    /// </value>
    protected EventHandlerList Events
    {
      get
      {
        // Lazy creation, so collections that are never observed carry no handler list.
        return _events ?? (_events = new EventHandlerList());
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Adds event handling for the specified item.
    /// </summary>
    /// <param name="item">The item.</param>
    protected virtual void AddItemEvents(TValue item)
    {
      // Only items that implement the notification interfaces are hooked; other items are stored
      // without any subscription.
      INotifyPropertyChanged notifyPropertyChanged;
      INotifyPropertyChanging notifyPropertyChanging;

      notifyPropertyChanged = item as INotifyPropertyChanged;

      if (notifyPropertyChanged != null)
      {
        notifyPropertyChanged.PropertyChanged += this.HandleItemPropertyChanged;
      }

      notifyPropertyChanging = item as INotifyPropertyChanging;

      if (notifyPropertyChanging != null)
      {
        notifyPropertyChanging.PropertyChanging += this.HandleItemPropertyChanging;
      }
    }

    /// <summary>
    /// Removes all elements from the collection.
    /// </summary>
    protected override void ClearItems()
    {
      // The count is captured before anything is removed. Handlers are detached while the items
      // are still reachable through the indexer.
      int count;

      count = this.Count;

      // Clearing an empty collection raises nothing, which avoids a needless refresh.
      if (count != 0)
      {
        for (int i = 0; i < count; i++)
        {
          // Each item must be unhooked, or a removed item would keep the collection alive and
          // still forward its property changes.
          this.RemoveItemEvents(this[i]);
        }

        // The Clear notification carries no items, so listeners have to rebuild their view from
        // the collection itself.
        base.ClearItems();
        this.OnCollectionChanged(new ObservableKeyedCollectionChangedEventArgs<TValue>(ChangeType.Clear));
      }
    }

    /// <summary>
    /// Inserts an element into the collection.
    /// </summary>
    /// <param name="index">The zero-based index at which <paramref name="item"/> should be inserted.</param>
    /// <param name="item">The object to insert.</param>
    protected override void InsertItem(int index, TValue item)
    {
      // The base insert runs first. If it throws (for example on a duplicate key), no handlers are
      // attached and no event is raised.
      base.InsertItem(index, item);
      this.AddItemEvents(item);
      this.OnCollectionChanged(new ObservableKeyedCollectionChangedEventArgs<TValue>(ChangeType.Insert, index, item));
    }

    /// <summary>
    /// Raises the <see cref="CollectionChanged" /> event.
    /// </summary>
    /// <param name="e">The <see cref="ObservableKeyedCollectionChangedEventArgs{T}"/> instance containing the event data.</param>
    protected virtual void OnCollectionChanged(ObservableKeyedCollectionChangedEventArgs<TValue> e)
    {
      // While locked, nothing is raised; the change type is recorded for RaiseDeferredEvents to
      // report later.
      if (_lockCount == 0)
      {
        EventHandler<ObservableKeyedCollectionChangedEventArgs<TValue>> handler;

        handler = (EventHandler<ObservableKeyedCollectionChangedEventArgs<TValue>>)this.Events[_collectionChangedEvent];

        if (handler != null)
        {
          handler(this, e);
        }

        // Every collection change is also reported as a PropertyChanged event with a null name,
        // meaning all properties may have changed.
        this.OnPropertyChanged(new PropertyChangedEventArgs(null));
      }
      else if ((_updateChangeType & e.ChangeType) == 0)
      {
        _isUpdatePending = true;
        _updateChangeType |= e.ChangeType;
      }
    }

    /// <summary>
    /// Raises the <see cref="ItemPropertyChanged" /> event.
    /// </summary>
    /// <param name="e">The <see cref="PropertyChangedEventArgs{T}" /> instance containing the event data.</param>
    protected virtual void OnItemPropertyChanged(PropertyChangedEventArgs<TValue> e)
    {
      // Item property changes made during a lock are dropped rather than deferred, and they do not
      // set the pending flag.
      if (_lockCount == 0)
      {
        EventHandler<PropertyChangedEventArgs<TValue>> handler;

        handler = (EventHandler<PropertyChangedEventArgs<TValue>>)this.Events[_itemPropertyChangedEvent];

        if (handler != null)
        {
          handler(this, e);
        }
      }
    }

    /// <summary>
    /// Raises the <see cref="ItemPropertyChanging" /> event.
    /// </summary>
    /// <param name="e">The <see cref="PropertyChangedEventArgs{T}" /> instance containing the event data.</param>
    protected virtual void OnItemPropertyChanging(PropertyChangedEventArgs<TValue> e)
    {
      if (_lockCount == 0)
      {
        EventHandler<PropertyChangedEventArgs<TValue>> handler;

        handler = (EventHandler<PropertyChangedEventArgs<TValue>>)this.Events[_itemPropertyChangingEvent];

        if (handler != null)
        {
          handler(this, e);
        }
      }
    }

    /// <summary>
    /// Raises the <see cref="PropertyChanged" /> event.
    /// </summary>
    /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (_lockCount == 0)
      {
        PropertyChangedEventHandler handler;

        handler = (PropertyChangedEventHandler)this.Events[_propertyChangedEvent];

        if (handler != null)
        {
          handler(this, e);
        }
      }
    }

    /// <summary>
    /// Raises any deferred events.
    /// </summary>
    protected virtual void RaiseDeferredEvents()
    {
      // Does nothing while any lock is still held, so only the release of the outermost lock
      // raises events.
      if (_isUpdatePending && _lockCount == 0)
      {
        // If the recorded change type is None, only a general property change is reported, because
        // no collection change was recorded.
        if (_updateChangeType != ChangeType.None)
        {
          // _lockCount is zero at this point, so the call raises the event rather than recording
          // the change again.
          this.OnCollectionChanged(new ObservableKeyedCollectionChangedEventArgs<TValue>(_updateChangeType));
          _updateChangeType = ChangeType.None;
        }
        else
        {
          this.OnPropertyChanged(new PropertyChangedEventArgs(null));
        }

        _isUpdatePending = false;
      }
    }

    /// <summary>
    /// Removes the element at the specified index of the collection.
    /// </summary>
    /// <param name="index">The zero-based index of the element to remove.</param>
    protected override void RemoveItem(int index)
    {
      TValue item;

      // The item is read before removal so that it can be unhooked and passed to listeners
      // together with its former index.
      item = this[index];
      this.RemoveItemEvents(item);
      base.RemoveItem(index);

      this.OnCollectionChanged(new ObservableKeyedCollectionChangedEventArgs<TValue>(ChangeType.Remove, index, item));
    }

    /// <summary>
    /// Removes event handling for the specified item.
    /// </summary>
    /// <param name="item">The item.</param>
    protected virtual void RemoveItemEvents(TValue item)
    {
      INotifyPropertyChanged notifyPropertyChanged;
      INotifyPropertyChanging notifyPropertyChanging;

      notifyPropertyChanged = item as INotifyPropertyChanged;

      if (notifyPropertyChanged != null)
      {
        notifyPropertyChanged.PropertyChanged -= this.HandleItemPropertyChanged;
      }

      notifyPropertyChanging = item as INotifyPropertyChanging;

      if (notifyPropertyChanging != null)
      {
        notifyPropertyChanging.PropertyChanging -= this.HandleItemPropertyChanging;
      }
    }

    /// <summary>
    /// Replaces the element at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the element to replace.</param>
    /// <param name="item">The new value for the element at the specified index.</param>
    protected override void SetItem(int index, TValue item)
    {
      // The outgoing item is unhooked before it is replaced; otherwise it would keep forwarding
      // changes after leaving the collection.
      this.RemoveItemEvents(this[index]);
      base.SetItem(index, item);
      this.AddItemEvents(item);

      this.OnCollectionChanged(new ObservableKeyedCollectionChangedEventArgs<TValue>(ChangeType.Replace, index, item));
    }

    /// <summary>
    /// Handles the PropertyChanged event of an item within the collection.
    /// </summary>
    private void HandleItemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The sender is cast to TValue, so items must raise their events with themselves as the
      // sender; any other sender throws InvalidCastException.
      this.OnItemPropertyChanged(new PropertyChangedEventArgs<TValue>(e.PropertyName, (TValue)sender));
    }

    /// <summary>
    /// Handles the PropertyChanging event of an item within the collection.
    /// </summary>
    private void HandleItemPropertyChanging(object sender, PropertyChangingEventArgs e)
    {
      this.OnItemPropertyChanging(new PropertyChangedEventArgs<TValue>(e.PropertyName, (TValue)sender));
    }

    /// <summary>
    /// Allows you to postpone raising events by this instance.
    /// </summary>
    /// <remarks>This method can be used to delay event raising while performing multiple updates to the object, which can help avoid unnecessary refreshing of any user interface controls the object may be visualized with.</remarks>
    public virtual IDeferredObservable LockUpdates()
    {
      // The returned lock object updates LockCount and IsUpdatePending through IObservableObject.
      return new ObservableUpdateLock(this);
    }

    #endregion

    #region IObservableObject Members

    void IObservableObject.RaiseDeferredEvents()
    {
      this.RaiseDeferredEvents();
    }

    /// <summary>
    /// Exposed explicitly so the update lock can set the flag without widening the public surface
    /// of the collection.
    /// </summary>
    bool IObservableObject.IsUpdatePending
    {
      get
      {
        return _isUpdatePending;
      }
      set
      {
        _isUpdatePending = value;
      }
    }

    /// <summary>
    /// Written from outside by the update lock. It must return to zero for any event to be raised
    /// again.
    /// </summary>
    int IObservableObject.LockCount
    {
      get
      {
        return _lockCount;
      }
      set
      {
        _lockCount = value;
      }
    }

    #endregion
  }
}
