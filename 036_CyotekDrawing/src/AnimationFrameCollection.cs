using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

// ReSharper disable once CheckNamespace - want to retain a consistent root

namespace Cyotek.Drawing
{
  using Cyotek.Collections;
  using ChangeType=Cyotek.ChangeType;

  /// <summary>
  /// Provides a <see cref="T:System.Collections.Generic.IList`1" /> collection of <see cref="AnimationFrame"/> objects.
  /// </summary>
  /// <seealso cref="IAnimationFrameCollection" />
  /// <seealso cref="SetItem"/>
  /// <seealso cref="RemoveItem"/>
  /// <seealso cref="InsertItem"/>
  /// <seealso cref="ClearItems"/>
  public class AnimationFrameCollection : IAnimationFrameCollection
  {
    #region Fields

    /// <exclude />
    private static readonly object _collectionChanged = new object();

    /// <exclude />
    private static readonly object _itemPropertyChanged = new object();

    /// <exclude />
    private IAnimation _owner;

    /// <exclude />
    private readonly IList<IAnimationFrame> _items;

    /// <exclude />
    private EventHandlerList _events;

    #endregion

    #region  Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AnimationFrameCollection"/> class.
    /// </summary>
    /// <param name="owner">The owner animation.</param>
    public AnimationFrameCollection(IAnimation owner)
      : this()
    {
      // Only the field is set here; the collection is empty at this point, so there are no frames
      // to update.
      this._owner = owner;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AnimationFrameCollection" /> class.
    /// </summary>
    public AnimationFrameCollection()
    {
      this._items = new List<IAnimationFrame>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AnimationFrameCollection" /> class.
    /// </summary>
    /// <param name="items">The items.</param>
    public AnimationFrameCollection(IEnumerable<IAnimationFrame> items)
      : this()
    {
      // Goes through Add, so a null element throws ArgumentNullException partway through, leaving
      // the earlier items added. Owner is null for frames added by this constructor.
      this.AddRange(items);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Adds the specified collection to the end of the <see cref="IAnimationFrameCollection "/>.
    /// </summary>
    /// <param name="collection">The collection to add to the end of the <see cref="IAnimationFrameCollection "/>.</param>
    /// <exception cref="System.ArgumentNullException">item;Value cannot be null.</exception>
    public void AddRange(IEnumerable<IAnimationFrame> collection)
    {
      foreach (IAnimationFrame animationFrame in collection)
      {
        this.Add(animationFrame);
      }
    }

    /// <summary>
    /// Inserts the specified collection into the <see cref="IAnimationFrameCollection"/>.
    /// </summary>
    /// <param name="index">The zero-based index at which item should be inserted.</param>
    /// <param name="collection">The objects to insert into the <see cref="IAnimationFrameCollection"/>.</param>
    /// <exception cref="System.ArgumentNullException">item;Value cannot be null.</exception>
    /// <exception cref="System.NotSupportedException">Collection is read-only.</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Index must be greater than 0</exception>
    public void InsertRange(int index, IEnumerable<IAnimationFrame> collection)
    {
      foreach (IAnimationFrame animationFrame in collection)
      {
        // The index is advanced after each insert so the inserted items keep their source order.
        // Inserting A, B at 1 into X, Y gives X, A, B, Y. Each frame raises its own Insert
        // notification and renumbering pass.
        this.Insert(index++, animationFrame);
      }
    }

    /// <summary>
    /// Removes a range of <see cref="IAnimationFrame"/> items from the <see cref="IAnimationFrameCollection"/>.
    /// </summary>
    /// <param name="collection">The collection of <see cref="IAnimationFrame"/> objects to remove from this collection.</param>
    public void RemoveRange(IEnumerable<IAnimationFrame> collection)
    {
      IAnimationFrame[] items;

      // The source is copied first so that passing this collection itself, or a view over it, does
      // not enumerate a list that each Remove changes.
      items = collection.ToArray();

      for (int i = 0; i < items.Length; i++)
      {
        IAnimationFrame item;

        item = items[i];

        // Items not present are skipped silently, and only the first occurrence of a duplicate is
        // removed on each pass.
        this.Remove(item);
      }
    }

    /// <summary>
    /// Sorts the elements in the entire <see cref="List{AnimationFrame}" /> using the specified <see cref="IComparer{AnimationFrame}" />.
    /// </summary>
    /// <param name="comparer">The <see cref="IComparer{AnimationFrame}" /> implementation to use when comparing elements, or null to use the default comparer.</param>
    /// <exception cref="ArgumentException">Cannot compare the elements.</exception>
    public void Sort(IComparer<IAnimationFrame> comparer)
    {
      this.Sort(0, this.Count, comparer);
    }

    /// <summary>
    /// Sorts the elements in the entire <see cref="List{AnimationFrame}" /> using the specified <see cref="Comparison{AnimationFrame}" />.
    /// </summary>
    /// <param name="comparison">The <see cref="Comparison{AnimationFrame}" /> to use when comparing elements.</param>
    /// <exception cref="ArgumentNullException">comparison</exception>
    /// <exception cref="ArgumentException">Cannot compare the elements.</exception>
    public void Sort(Comparison<IAnimationFrame> comparison)
    {
      if (comparison == null)
      {
        throw new ArgumentNullException(nameof(comparison));
      }

      if (this.Count > 0)
      {
        ((List<IAnimationFrame>)this.Items).Sort(comparison);
      }
    }

    /// <summary>
    /// Sorts the elements in a range of elements in <see cref="List{AnimationFrame}" /> using the specified <see cref="IComparer{AnimationFrame}" />.
    /// </summary>
    /// <param name="index">The zero-based starting index of the range to sort.</param>
    /// <param name="count">The length of the range to sort.</param>
    /// <param name="comparer">The <see cref="IComparer{AnimationFrame}" /> implementation to use when comparing elements, or null to use the default comparer.</param>
    /// <exception cref="ArgumentException">Cannot compare the elements, or index or count is negative.</exception>
    public void Sort(int index, int count, IComparer<IAnimationFrame> comparer)
    {
      if (index < 0)
      {
        throw new ArgumentException("Non-negative number required.", nameof(index));
      }

      if (count < 0)
      {
        throw new ArgumentException("Non-negative number required.", nameof(count));
      }

      // The range index to index plus count must lie within the list. With 5 frames, index 3 and
      // count 3 fail, because 5 - 3 = 2 is less than 3.
      if (this.Count - index < count)
      {
        throw new ArgumentException("Invalid offset length.");
      }

      ((List<IAnimationFrame>)this.Items).Sort(index, count, comparer);
    }

    /// <summary>
    /// Copies the elements of the List(Of T) to a new array.
    /// </summary>
    /// <returns>An array containing copies of the elements of the List(Of T).</returns>
    public IAnimationFrame[] ToArray()
    {
      IAnimationFrame[] result;

      // Sized to the current count; an empty collection yields a zero-length array.
      result = new IAnimationFrame[this._items.Count == 0 ? 0 : this._items.Count];

      this.CopyTo(result, 0);

      return result;
    }

    /// <summary>
    /// Adds the specified collection items which are not already contained in the <see cref="IAnimationFrameCollection"/>.
    /// </summary>
    /// <param name="collection">The collection to add.</param>
    public void TryAddRange(IEnumerable<IAnimationFrame> collection)
    {
      foreach (IAnimationFrame item in collection)
      {
        // Contains uses the list's equality, so frames that compare equal count as duplicates. A
        // frame repeated within the source collection is added only once.
        if (!this.Contains(item))
        {
          this.Add(item);
        }
      }
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Gets the event handler list.
    /// </summary>
    protected EventHandlerList Events
    {
      // The handler list is created on first subscription only. Raising methods check the field,
      // not this property, so raising with no subscribers never allocates.
      get { return this._events ?? (this._events = new EventHandlerList()); }
    }

    /// <summary>
    /// Gets the items contained within the collection.
    /// </summary>
    protected IList<IAnimationFrame> Items
    {
      get { return this._items; }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Removes all elements from the <see cref="IAnimationFrameCollection" />.
    /// </summary>
    protected virtual void ClearItems()
    {
      // Handlers are detached from every frame before the list is emptied, so frames that were
      // removed cannot keep raising ItemPropertyChanged through this collection.
      for (int i = this._items.Count - 1; i >= 0; i--)
      {
        this.RemoveItemEvents(this._items[i]);
      }

      this._items.Clear();

      // Clear raises a single Reset notification and no per-item Remove notifications. The frames
      // keep their Owner and Index.
      this.OnCollectionChanged(new ObservableCollectionChangedEventArgs<IAnimationFrame>(ChangeType.Clear));
    }

    /// <summary>
    /// Inserts the item at the specified index in the collection.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="item">The item.</param>
    protected virtual void InsertItem(int index, IAnimationFrame item)
    {
      // Owner is assigned before the frame enters the list, so a handler reacting to the later
      // notification sees a frame already tied to this collection's animation.
      this.OnInsert(index, item);
      this._items.Insert(index, item);
      this.AddItemEvents(item);
      this.OnCollectionChanged(new ObservableCollectionChangedEventArgs<IAnimationFrame>(ChangeType.Insert, index, item));
      // Indices are renumbered only after the insert notification fires, so a CollectionChanged
      // handler can still see the old Index values on frames after the insertion point.
      this.OnInsertComplete(index, item);
    }

    /// <summary>
    /// Removes the item at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    protected virtual void RemoveItem(int index)
    {
      IAnimationFrame item;

      item = this[index];
      this.RemoveItemEvents(item);

      this._items.RemoveAt(index);
      this.OnCollectionChanged(new ObservableCollectionChangedEventArgs<IAnimationFrame>(ChangeType.Remove, index, item));

      // The removed frame keeps its old Index and Owner; only the frames that moved up are
      // renumbered.
      this.OnRemoveComplete(index);
    }

    /// <summary>
    /// Replaces the element at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the element to replace.</param>
    /// <param name="item">The new value for the element at the specified index.</param>
    protected virtual void SetItem(int index, IAnimationFrame item)
    {
      // The outgoing frame is unhooked before it is overwritten, so only frames currently in the
      // list forward property changes.
      this.RemoveItemEvents(this[index]);
      this._items[index] = item;
      this.AddItemEvents(item);
      // A replaced item does not get its Owner or Index assigned here, unlike an inserted item.
      this.OnCollectionChanged(new ObservableCollectionChangedEventArgs<IAnimationFrame>(ChangeType.Replace, index, item));
    }

    #endregion

    #region IAnimationFrameCollection Members

    /// <summary>
    /// Gets or sets the owner of this collection.
    /// </summary>
    /// <value>The owner.</value>
    internal IAnimation Owner
    {
      get
      {
        return this._owner;
      }
      // Setting the owner also pushes it to every frame already in the list, so frames and the
      // collection agree on the animation.
      set
      {
        this._owner = value;

        foreach (var frame in this.Items)
        {
          frame.Owner = value;
        }
      }
    }

    /// <summary>
    /// Rewrites Index from startIndex to the end so each frame's Index equals its list position.
    /// Frames before startIndex keep their values, which is correct because an insert or remove at
    /// position p does not move them. Example: removing index 2 from five frames renumbers the old
    /// 3 and 4 to 2 and 3.
    /// </summary>
    private void UpdateIndices(int startIndex)
    {
      for (int i = startIndex; i < this.Count; i++)
      {
        IAnimationFrame frame;

        frame = this[i];
        frame.Index = i;
      }
    }

    private void OnRemoveComplete(int index)
    {
      this.UpdateIndices(index);
    }

    private void OnInsert(int index, IAnimationFrame item)
    {
      item.Owner = this._owner;
    }

    private void OnInsertComplete(int index, IAnimationFrame item)
    {
      this.UpdateIndices(index);
    }

    #endregion

    #region IList<IAnimationFrame> Members

    /// <summary>
    /// Gets or sets the element at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the element to get or set.</param>
    /// <returns>
    /// The element at the specified index.
    /// </returns>
    /// <exception cref="System.ArgumentNullException">
    /// </exception>
    /// <exception cref="System.NotSupportedException">The <see cref="T:System.Collections.Generic.IList`1" /> is read-only. </exception>
    /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index" /> is not a valid index in the <see cref="T:System.Collections.Generic.IList`1" />.</exception>
    public IAnimationFrame this[int index]
    {
      get
      {
        return this._items[index];
      }
      set
      {
        // Null is checked before the read-only and range checks, so a null value reports
        // ArgumentNullException even for an invalid index.
        if (value == null)
        {
          throw new ArgumentNullException(nameof(value));
        }

        if (this._items.IsReadOnly)
        {
          throw new NotSupportedException();
        }

        if (index < 0 || index >= this._items.Count)
        {
          throw new ArgumentOutOfRangeException(nameof(index), index, "Value is not a valid index");
        }

        this.SetItem(index, value);
      }
    }

    /// <summary>
    /// Adds an item to the <see cref="T:System.Collections.Generic.ICollection`1" />.
    /// </summary>
    /// <param name="item">The object to add to the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
    /// <exception cref="T:System.NotSupportedException">The <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only. </exception>
    /// <exception cref="System.ArgumentNullException">item</exception>
    public void Add(IAnimationFrame item)
    {
      if (this._items.IsReadOnly)
      {
        throw new NotSupportedException();
      }

      if (item == null)
      {
        throw new ArgumentNullException(nameof(item));
      }

      // Appending at Count still runs the full insert path, so the new frame gets its Owner,
      // property hook, Insert notification and Index.
      this.InsertItem(this._items.Count, item);
    }

    /// <summary>
    /// Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1" />.
    /// </summary>
    /// <exception cref="NotSupportedException">The <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only. </exception>
    public void Clear()
    {
      if (this._items.IsReadOnly)
      {
        throw new NotSupportedException();
      }

      this.ClearItems();
    }

    /// <summary>
    /// Determines whether the <see cref="T:System.Collections.Generic.ICollection`1" /> contains a specific value.
    /// </summary>
    /// <param name="item">The object to locate in the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
    /// <returns>
    /// true if <paramref name="item" /> is found in the <see cref="T:System.Collections.Generic.ICollection`1" />; otherwise, false.
    /// </returns>
    public bool Contains(IAnimationFrame item)
    {
      return this._items.Contains(item);
    }

    /// <summary>
    /// Copies to.
    /// </summary>
    /// <param name="array">The array.</param>
    /// <param name="index">The index.</param>
    public void CopyTo(IAnimationFrame[] array, int index)
    {
      this._items.CopyTo(array, index);
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
    /// </returns>
    /// <filterpriority>1</filterpriority>
    public IEnumerator<IAnimationFrame> GetEnumerator()
    {
      return this._items.GetEnumerator();
    }

    /// <summary>
    /// Determines the index of a specific item in the <see cref="T:System.Collections.Generic.IList`1" />.
    /// </summary>
    /// <param name="item">The object ot locate in the <see cref="T:System.Collections.Generic.IList`1" />.</param>
    /// <returns>
    /// The index of <paramref name="item" /> if found in the list; otherwise, -1.
    /// </returns>
    public int IndexOf(IAnimationFrame item)
    {
      return this._items.IndexOf(item);
    }

    /// <summary>
    /// Inserts an item to the <see cref="T:System.Collections.Generic.IList`1" /> at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index at which <paramref name="item" /> should be inserted.</param>
    /// <param name="item">The object to insert into the <see cref="T:System.Collections.Generic.IList`1" />.</param>
    /// <exception cref="System.ArgumentNullException">item</exception>
    /// <exception cref="System.NotSupportedException">The <see cref="T:System.Collections.Generic.IList`1" /> is read-only. </exception>
    /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index" /> is not a valid index in the <see cref="T:System.Collections.Generic.IList`1" />.</exception>
    public void Insert(int index, IAnimationFrame item)
    {
      if (item == null)
      {
        throw new ArgumentNullException(nameof(item));
      }

      if (this._items.IsReadOnly)
      {
        throw new NotSupportedException();
      }

      // Index may equal Count, which appends, unlike the setter and RemoveAt, which require an
      // existing position.
      if (index < 0 || index > this._items.Count)
      {
        throw new ArgumentOutOfRangeException(nameof(index), index, "Value is not a valid index");
      }

      this.InsertItem(index, item);
    }

    /// <summary>
    /// Removes the first occurrence of a specific object from the <see cref="T:System.Collections.Generic.ICollection`1" />.
    /// </summary>
    /// <param name="item">The object to remove from the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
    /// <returns>
    /// true if <paramref name="item" /> was successfully removed from the <see cref="T:System.Collections.Generic.ICollection`1" />; otherwise, false. This method also returns false if <paramref name="item" /> is not found in the original <see cref="T:System.Collections.Generic.ICollection`1" />.
    /// </returns>
    /// <exception cref="System.NotSupportedException">
    /// </exception>
    public bool Remove(IAnimationFrame item)
    {
      if (this._items.IsReadOnly)
      {
        throw new NotSupportedException();
      }

      int index;
      bool result;

      // IndexOf finds the first match only, so only the first occurrence of a duplicated frame is
      // removed.
      index = this._items.IndexOf(item);
      result = index != -1;

      if (result)
      {
        this.RemoveItem(index);
      }

      return result;
    }

    /// <summary>
    /// Removes the <see cref="T:System.Collections.Generic.IList`1" /> item at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the item to remove.</param>
    /// <exception cref="NotSupportedException">The <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only. </exception>
    /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="index" /> is not a valid index in the <see cref="T:System.Collections.Generic.IList`1" />.</exception>
    public void RemoveAt(int index)
    {
      if (this._items.IsReadOnly)
      {
        throw new NotSupportedException();
      }

      if (index < 0 || index >= this._items.Count)
      {
        throw new ArgumentOutOfRangeException(nameof(index), index, "Value is not a valid index");
      }

      this.RemoveItem(index);
    }

    #endregion

    #region IEnumerable Members

    /// <exclude/>
    /// <filterpriority>2</filterpriority>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return this._items.GetEnumerator();
    }

    #endregion

    #region  ICollection Members

    /// <summary>
    /// Gets the number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1" />.
    /// </summary>
    /// <value></value>
    /// <returns>The number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1" />.</returns>
    public int Count
    {
      get { return this._items.Count; }
    }

    #endregion

    #region  ICollection<Collection<IAnimationFrame>> Members

    /// <summary>
    /// Gets a value indicating whether the <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only.
    /// </summary>
    /// <value></value>
    /// <returns>true if the <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only; otherwise, false.</returns>
    bool ICollection<IAnimationFrame>.IsReadOnly
    {
      get { return this._items.IsReadOnly; }
    }

    #endregion

    #region Events

    /// <summary>
    /// Occurs when the collection changes in some way.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler<ObservableCollectionChangedEventArgs<IAnimationFrame>> CollectionChanged
    {
      add { this.Events.AddHandler(_collectionChanged, value); }
      remove { this.Events.RemoveHandler(_collectionChanged, value); }
    }

    /// <summary>
    /// Occurs when a property of an item in the collection has changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler<PropertyChangedEventArgs<IAnimationFrame>> ItemPropertyChanged
    {
      add { this.Events.AddHandler(_itemPropertyChanged, value); }
      remove { this.Events.RemoveHandler(_itemPropertyChanged, value); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Adds the item events.
    /// </summary>
    /// <param name="item">The item.</param>
    protected virtual void AddItemEvents(IAnimationFrame item)
    {
      INotifyPropertyChanged item2;

      // IAnimationFrame converts implicitly to INotifyPropertyChanged, so every frame can be
      // hooked. The null check covers only a null item.
      item2 = item;

      if (item2 != null)
      {
        item2.PropertyChanged += this.Item_PropertyChanged;
      }
    }

    /// <summary>
    /// Removes the item events.
    /// </summary>
    /// <param name="item">The item.</param>
    protected virtual void RemoveItemEvents(IAnimationFrame item)
    {
      INotifyPropertyChanged item2;

      item2 = item;

      if (item2 != null)
      {
        item2.PropertyChanged -= this.Item_PropertyChanged;
      }
    }

    /// <summary>
    /// Handles the PropertyChanged event of the Item control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
    private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The sender is cast back to a frame; only frames subscribed through AddItemEvents reach
      // this handler.
      this.OnItemPropertyChanged(new PropertyChangedEventArgs<IAnimationFrame>(e.PropertyName, (IAnimationFrame)sender));
    }

    /// <summary>
    /// Raises the <see cref="CollectionChanged" /> event.
    /// </summary>
    /// <param name="e"><see cref="Cyotek.Collections.ObservableCollectionChangedEventArgs" /> instance containing the event data</param>
    protected virtual void OnCollectionChanged(ObservableCollectionChangedEventArgs<IAnimationFrame> e)
    {
      // With no subscribers ever attached, _events stays null and nothing is raised.
      if (this._events != null)
      {
        EventHandler<ObservableCollectionChangedEventArgs<IAnimationFrame>> handler;

        handler = (EventHandler<ObservableCollectionChangedEventArgs<IAnimationFrame>>)this._events[_collectionChanged];
        if (handler == null)
        {
          return;
        }

        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="ItemPropertyChanged" /> event.
    /// </summary>
    /// <param name="e">The <see cref="Cyotek.Drawing.PropertyChangedEventArgs`1"/> instance containing the event data.</param>
    protected virtual void OnItemPropertyChanged(PropertyChangedEventArgs<IAnimationFrame> e)
    {
      if (this._events != null)
      {
        EventHandler<PropertyChangedEventArgs<IAnimationFrame>> handler;

        handler = (EventHandler<PropertyChangedEventArgs<IAnimationFrame>>)this._events[_itemPropertyChanged];
        if (handler == null)
        {
          return;
        }

        handler(this, e);
      }
    }

    #endregion
  }
}
