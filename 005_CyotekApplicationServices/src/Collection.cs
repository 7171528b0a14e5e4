using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Represents a collection of items.
  /// </summary>
  /// <typeparam name="TValue">The type of the value.</typeparam>
  public abstract class Collection<TValue> : ICollection<TValue>
  {
    #region Static Fields

    /// <summary>
    /// Each key is a unique object identity used to look up one event's delegate in the shared
    /// EventHandlerList; three keys let three events share one lazily created list.
    /// </summary>
    private static readonly object _insertedItemEventKey = new object();

    private static readonly object _itemRemovedEventKey = new object();

    private static readonly object _itemsClearedEventKey = new object();

    #endregion Static Fields

    #region Instance Fields

    /// <summary>
    /// Always a List created in the constructor; every public member reads or writes through this
    /// single list.
    /// </summary>
    private readonly IList<TValue> _items;

    /// <summary>
    /// Stays null until the first handler is attached, so a collection with no subscribers never
    /// allocates a handler list.
    /// </summary>
    private EventHandlerList _events;

    #endregion Instance Fields

    #region Events

    /// <summary>
    /// Occurs when a new item is added to the collection.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler<CollectionEventArgs<TValue>> ItemAdded
    {
      add { this.Events.AddHandler(_insertedItemEventKey, value); }
      // Reads the field rather than the Events property so that removing a handler never creates
      // the list; with no list there is nothing to remove.
      remove { EventHandlerList events = this._events; events?.RemoveHandler(_insertedItemEventKey, value); }
    }

    /// <summary>
    /// Occurs when an item is removed from the collection.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler<CollectionEventArgs<TValue>> ItemRemoved
    {
      add { this.Events.AddHandler(_itemRemovedEventKey, value); }
      remove { EventHandlerList events = this._events; events?.RemoveHandler(_itemRemovedEventKey, value); }
    }

    /// <summary>
    /// Occurs when all items removed from the collection.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler<CollectionEventArgs<TValue>> ItemsCleared
    {
      add { this.Events.AddHandler(_itemsClearedEventKey, value); }
      remove { EventHandlerList events = this._events; events?.RemoveHandler(_itemsClearedEventKey, value); }
    }

    #endregion Events

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Collection{TValue}"/> class.
    /// </summary>
    protected Collection()
    {
      this._items = new List<TValue>();
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the number of items currently contained in the collection.
    /// </summary>
    public int Count => this._items.Count;

    /// <summary>
    /// Gets a value indicating whether the collection is read-only.
    /// </summary>
    bool ICollection<TValue>.IsReadOnly => false;

    /// <summary>
    /// Gets the list of event handlers that are attached to this collection.
    /// </summary>
    protected EventHandlerList Events
    {
      // Creates the list on first access; this is the only place _events is assigned.
      get
      {
        EventHandlerList events = this._events;

        if (events is null)
        {
          // The local copy is returned so the caller gets the same instance that was stored.
          this._events = events = new EventHandlerList();
        }

        return events;
      }
    }

    /// <summary>
    /// Gets the items in the collection.
    /// </summary>
    protected IList<TValue> Items => this._items;

    /// <summary>
    /// Gets the element at the specified index.
    /// </summary>
    public TValue this[int index] => this._items[index];

    #endregion Properties

    #region Methods

    /// <summary>
    /// Adds an item to the collection
    /// </summary>
    /// <param name="item">The object to add to the collection.</param>
    public void Add(TValue item)
    {
      // Routes through the virtual AddItem so subclasses and ItemAdded listeners see every Add.
      this.AddItem(item);
    }

    /// <summary>
    /// Removes all items from the collection.
    /// </summary>
    public void Clear()
    {
      this.ClearItems();
    }

    /// <summary>
    /// Determines whether the collection contains a specific value.
    /// </summary>
    /// <param name="item">The object to locate in the collection.</param>
    /// <returns>true if item is found in the collection, otherwise false.</returns>
    public bool Contains(TValue item)
    {
      return this._items.Contains(item);
    }

    /// <summary>
    /// Copies the elements of the collection to an array, starting at a particular array index.
    /// </summary>
    /// <param name="array">The one-dimensional array that is the destination of the elements copied from the collection. The array must have zero-based indexing.</param>
    /// <param name="arrayIndex">The zero-based index in array at which copying begins..</param>
    public void CopyTo(TValue[] array, int arrayIndex)
    {
      this._items.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>An IEnumerator that can be used to iterate through the collection.</returns>
    public IEnumerator<TValue> GetEnumerator()
    {
      return this._items.GetEnumerator();
    }

    /// <summary>
    /// Determines the index of a specific item in the collection.
    /// </summary>
    /// <param name="item">The object to locate in the collection.</param>
    /// <returns>The index of item.</returns>
    public int IndexOf(TValue item)
    {
      return this._items.IndexOf(item);
    }

    /// <summary>
    /// Inserts an item to the collection at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index at which item should be inserted.</param>
    /// <param name="tool">The item to insert into the collection.</param>
    public void Insert(int index, TValue tool)
    {
      // Writes to the list directly, so no ItemAdded event is raised and InsertItem overrides are
      // not called.
      this._items.Insert(index, tool);
    }

    /// <summary>
    /// Removes the first occurrence of a specific object from the collection.
    /// </summary>
    /// <param name="item">The object to remove from the collection.</param>
    /// <returns>true if item was successfully removed from the collection, otherwise false.
    /// This method also returns false if item is not found in the collection.</returns>
    public bool Remove(TValue item)
    {
      return this.RemoveItem(item);
    }

    /// <summary>
    /// Removes the collection item at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the item that should be removed.</param>
    public void RemoveAt(int index)
    {
      // Writes to the list directly, so no ItemRemoved event is raised and RemoveItemAt overrides
      // are not called.
      this._items.RemoveAt(index);
    }

    /// <summary>
    /// Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>An <see cref="IEnumerator"></see> that can be used to iterate through the collection.</returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    /// <summary>
    /// Adds the specified item to the collection.
    /// </summary>
    /// <param name="item">The item.</param>
    protected virtual void AddItem(TValue item)
    {
      this._items.Add(item);
      // The item is already in the list when listeners run, so handlers that read Count or the
      // indexer see it.
      this.OnItemAdded(new CollectionEventArgs<TValue>(item, ChangeType.Insert));
    }

    /// <summary>
    /// Clears the collection.
    /// </summary>
    protected virtual void ClearItems()
    {
      // Removing the first item one at a time raises ItemRemoved once per item before
      // ItemsCleared. With three items, listeners get three ItemRemoved events and then one
      // ItemsCleared event.
      while (this.Count > 0)
      {
        // RemoveItem removes the first equal item, which is always at index 0 here, so Count drops
        // by one on each pass.
        this.RemoveItem(this[0]);
      }

      // Clears anything the loop left behind, so the list is empty before ItemsCleared is raised.
      this._items.Clear();

      // A clear has no single item, so Item is default for TValue: null for reference types, zero
      // for numbers.
      this.OnItemsCleared(new CollectionEventArgs<TValue>(default, ChangeType.Clear));
    }

    /// <summary>
    /// Inserts the item.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="item">The item.</param>
    protected virtual void InsertItem(int index, TValue item)
    {
      this._items.Insert(index, item);
      this.OnItemAdded(new CollectionEventArgs<TValue>(item, ChangeType.Insert));
    }

    /// <summary>
    /// Raises the <see cref="ItemAdded"/> event.
    /// </summary>
    /// <param name="e">The <see cref="CollectionEventArgs{TValue}"/> instance containing the event data.</param>
    protected virtual void OnItemAdded(CollectionEventArgs<TValue> e)
    {
      // With no list allocated, no handler was ever attached, so nothing is raised and no list is
      // created.
      if (this._events != null)
      {
        // The stored delegate is cast back to the event's type; the add accessor only stores
        // handlers of this type under this key.
        EventHandler<CollectionEventArgs<TValue>> handler = (EventHandler<CollectionEventArgs<TValue>>)this._events[_insertedItemEventKey];

        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="ItemRemoved"/> event.
    /// </summary>
    /// <param name="e">The <see cref="CollectionEventArgs{TValue}"/> instance containing the event data.</param>
    protected virtual void OnItemRemoved(CollectionEventArgs<TValue> e)
    {
      if (this._events != null)
      {
        EventHandler<CollectionEventArgs<TValue>> handler = (EventHandler<CollectionEventArgs<TValue>>)this._events[_itemRemovedEventKey];

        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="ItemsCleared"/> event.
    /// </summary>
    /// <param name="e">The <see cref="CollectionEventArgs{TValue}"/> instance containing the event data.</param>
    protected virtual void OnItemsCleared(CollectionEventArgs<TValue> e)
    {
      if (this._events != null)
      {
        EventHandler<CollectionEventArgs<TValue>> handler = (EventHandler<CollectionEventArgs<TValue>>)this._events[_itemsClearedEventKey];

        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Removes the specified item.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns>true if the items was removed from the collection, otherwise false.</returns>
    protected virtual bool RemoveItem(TValue item)
    {
      // List.Remove uses the default equality comparer and removes only the first match;
      // duplicates stay.
      bool result = this._items.Remove(item);

      // The event is raised only when something was actually removed, so a missing item gives
      // false and no notification.
      if (result)
      {
        this.OnItemRemoved(new CollectionEventArgs<TValue>(item, ChangeType.Remove));
      }

      return result;
    }

    /// <summary>
    /// Removes the item at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    protected virtual void RemoveItemAt(int index)
    {
      TValue removedItem = default;

      // An out-of-range index is ignored silently, with no exception and no event, unlike the
      // public RemoveAt.
      if (index >= 0 && index < this.Count)
      {
        // The item is read before removal so the event can report which item went.
        removedItem = this[index];
        this._items.RemoveAt(index);
        this.OnItemRemoved(new CollectionEventArgs<TValue>(removedItem, ChangeType.Remove));
      }
    }
    #endregion Methods
  }
}
