using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using JetBrains.Annotations;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Provides a collection of color container instances.
  /// </summary>
  /// <seealso cref="IList{ColorContainer}" />
  public class ColorContainerCollection : IList<ColorContainer>
  {
    #region Fields

    private readonly List<ColorContainer> _items;

    /// <summary>
    /// Maps a container name to all containers with that name, case-insensitively, since names need
    /// not be unique. Containers with a null name are never entered.
    /// </summary>
    private readonly IDictionary<string, SmallList<ColorContainer>> _nameLookup;

    private EventHandlerList _events;

    private static readonly object _eventCollectionChanged = new object();

    private static readonly object _eventItemInserted = new object();

    private static readonly object _eventItemRemoved = new object();

    private static readonly object _eventItemReplaced = new object();

    private static readonly object _eventItemsCleared = new object();

    #endregion

    #region Public Events

    /// <summary>
    /// Occurs when an item is added, removed, changed, moved, or the entire list is refreshed.
    /// </summary>
    public event CollectionChangedEventHandler<ColorContainer> CollectionChanged
    {
      add
      {
        Events.AddHandler(_eventCollectionChanged, value);
      }
      remove
      {
        _events?.RemoveHandler(_eventCollectionChanged, value);
      }
    }

    /// <summary>
    /// Occurs when an item is inserted.
    /// </summary>
    public event CollectionChangedEventHandler<ColorContainer> ItemInserted
    {
      add
      {
        Events.AddHandler(_eventItemInserted, value);
      }
      remove
      {
        _events?.RemoveHandler(_eventItemInserted, value);
      }
    }

    /// <summary>
    /// Occurs when an item is removed.
    /// </summary>
    public event CollectionChangedEventHandler<ColorContainer> ItemRemoved
    {
      add
      {
        Events.AddHandler(_eventItemRemoved, value);
      }
      remove
      {
        _events?.RemoveHandler(_eventItemRemoved, value);
      }
    }

    /// <summary>
    /// Occurs when an item is replaced.
    /// </summary>
    public event CollectionChangedEventHandler<ColorContainer> ItemReplaced
    {
      add
      {
        Events.AddHandler(_eventItemReplaced, value);
      }
      remove
      {
        _events?.RemoveHandler(_eventItemReplaced, value);
      }
    }

    /// <summary>
    /// Occurs when the items are cleared.
    /// </summary>
    public event CollectionChangedEventHandler<ColorContainer> ItemsCleared
    {
      add
      {
        Events.AddHandler(_eventItemsCleared, value);
      }
      remove
      {
        _events?.RemoveHandler(_eventItemsCleared, value);
      }
    }

    #endregion

    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorContainerCollection" /> class.
    /// </summary>
    public ColorContainerCollection()
    {
      _items = new List<ColorContainer>();
      // Case-insensitive lookup: "Reds" and "reds" share one bucket.
      _nameLookup = new Dictionary<string, SmallList<ColorContainer>>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorContainerCollection"/> class.
    /// </summary>
    /// <param name="items">The items.</param>
    public ColorContainerCollection(IEnumerable<ColorContainer> items) : this()
    {
      AddRange(items);
    }

    #endregion

    #region Public Indexers

    /// <summary>
    /// Gets the <see cref="ColorContainer"/> with the specified name.
    /// </summary>
    /// <param name="key">The name</param>
    /// <returns><see cref="ColorContainer"/>.</returns>
    /// <remarks>Keyed item</remarks>
    public ColorContainer this[string key]
    {
      get
      {
        // Throws for a null key, and throws ArgumentException when several containers share the
        // name, instead of returning null.
        TryGetValue(key, out ColorContainer result);

        return result;
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Adds a new color container.
    /// </summary>
    /// <returns>The newly added <see cref="ColorContainer"/>.</returns>
    public ColorContainer Add()
    {
      ColorContainer result;

      result = new ColorContainer();

      Add(result);

      return result;
    }

    /// <summary>
    /// Adds a collection of containers to the end of the <see cref="ColorContainerCollection"/>.
    /// </summary>
    /// <param name="items">The <see cref="ColorContainer"/> instances to add.</param>
    public void AddRange(IEnumerable<ColorContainer> items)
    {
      foreach (ColorContainer color in items)
      {
        Add(color);
      }
    }

    /// <summary>
    /// Determines whether this collection contains a <see cref="ColorContainer"/> with the specified name.
    /// </summary>
    /// <param name="key">The <see cref="ColorContainer.Name"/> to locate in this collection.</param>
    /// <returns><c>true</c> if an item exists with the given key; otherwise, <c>false</c>.</returns>
    public bool Contains(string key)
    {
      // Null returns false instead of throwing, unlike TryGetValue and the string indexer.
      return key != null && _nameLookup.ContainsKey(key);
    }

    /// <summary>
    /// Sorts the elements in the entire collection using the default comparer.
    /// </summary>
    public void Sort()
    {
      Sort(0, Count, null);
    }

    /// <summary>
    /// Sorts the elements in the entire collection using the specified <see cref="Comparison{T}"/>.
    /// </summary>
    /// <param name="comparison">The <see cref="Comparison{T}"/> to use when comparing elements.</param>
    public void Sort(Comparison<ColorContainer> comparison)
    {
      _items.Sort(comparison);
      // Sorting reorders the items, so the per-name buckets are rebuilt to keep their order
      // matching the list.
      RebuildNameLookup();
    }

    /// <summary>
    /// Sorts the elements in the entire collection using the specified comparer.
    /// </summary>
    /// <param name="comparer">The <see cref="IComparer{T}" /> implementation to use when comparing elements, or <c>null</c> to use the default comparer.</param>
    public void Sort(IComparer<ColorContainer> comparer)
    {
      Sort(0, Count, comparer);
    }

    /// <summary>
    /// Sorts the elements in a range of the collection using the specified comparer.
    /// </summary>
    /// <param name="index">The zero-based starting index of the range to sort.</param>
    /// <param name="count">The length of the range to sort.</param>
    /// <param name="comparer">The<see cref="IComparer{T}" /> implementation to use when comparing elements, or <c>null</c> to use the default comparer.</param>
    public void Sort(int index, int count, IComparer<ColorContainer> comparer)
    {
      _items.Sort(index, count, comparer);
      RebuildNameLookup();
    }

    /// <summary>
    /// Attempts to get the value associated with the specified name.
    /// </summary>
    /// <param name="key">The key of the value to get.</param>
    /// <param name="value">When this method returns, contains the value associated with the specified name, if the name is found; otherwise, the default value for the type of the <paramref name="value" />parameter. This parameter is passed uninitialized.</param>
    /// <returns><c>true</c> if the <see cref="ColorContainerCollection" /> contains an element with the specified name; otherwise, <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="key" /> is <c>null</c>.</exception>
    public bool TryGetValue(string key, out ColorContainer value)
    {
      bool result;

      if (key == null)
      {
        throw new ArgumentNullException(nameof(key));
      }

      result = _nameLookup.TryGetValue(key, out SmallList<ColorContainer> smallList);

      if (result && smallList != null)
      {
        // A name held by more than one container is ambiguous, so keyed lookup refuses rather than
        // picking one.
        if (smallList.Count > 1)
        {
          throw new ArgumentException(@"Multiple values found for key.");
        }

        value = smallList[0];
      }
      else
      {
        value = null;
      }

      return result;
    }

    #endregion

    #region Non-Public Methods

    /// <summary>
    /// Removes all items from a <see cref="ColorContainerCollection"/>.
    /// </summary>
    protected virtual void ClearItems()
    {
      // The lookup is cleared with the items so no name points at a removed container.
      _items.Clear();
      _nameLookup.Clear();

      CollectionChangedEventArgs<ColorContainer> e;

      // Index -1 and a null item signal that the whole list was affected rather than one position.
      e = new CollectionChangedEventArgs<ColorContainer>(-1, null);

      OnItemsCleared(e);
      OnCollectionChanged(e);
    }

    /// <summary>
    /// Inserts a <see cref="ColorContainer"/> into the <see cref="ColorContainerCollection"/> at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index at which <paramref name="item"/> should be added.</param>
    /// <param name="item">The <see cref="ColorContainer"/> to add</param>
    protected virtual void InsertItem(int index, ColorContainer item)
    {
      _items.Insert(index, item);
      // The name is indexed at the time of insertion; renaming a container afterwards does not
      // update the lookup, so it is found only under its old name until a sort rebuilds the index.
      UpdateKey(item);

      CollectionChangedEventArgs<ColorContainer> e;

      e = new CollectionChangedEventArgs<ColorContainer>(index, item);

      // The specific event fires before the general CollectionChanged one for every change kind.
      OnItemInserted(e);
      OnCollectionChanged(e);
    }

    /// <summary>
    /// Raises the <see cref="CollectionChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="CollectionChangedEventArgs{ColorContainer}"/> that contains the event data.</param>
    protected virtual void OnCollectionChanged(CollectionChangedEventArgs<ColorContainer> e)
    {
      ((CollectionChangedEventHandler<ColorContainer>)_events?[_eventCollectionChanged])?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="ItemInserted"/> event.
    /// </summary>
    /// <param name="e">An <see cref="CollectionChangedEventArgs{ColorContainer}"/> that contains the event data.</param>
    protected virtual void OnItemInserted(CollectionChangedEventArgs<ColorContainer> e)
    {
      ((CollectionChangedEventHandler<ColorContainer>)_events?[_eventItemInserted])?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="ItemRemoved"/> event.
    /// </summary>
    /// <param name="e">An <see cref="CollectionChangedEventArgs{ColorContainer}"/> that contains the event data.</param>
    protected virtual void OnItemRemoved(CollectionChangedEventArgs<ColorContainer> e)
    {
      ((CollectionChangedEventHandler<ColorContainer>)_events?[_eventItemRemoved])?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="ItemReplaced"/> event.
    /// </summary>
    /// <param name="e">An <see cref="CollectionChangedEventArgs{ColorContainer}"/> that contains the event data.</param>
    protected virtual void OnItemReplaced(CollectionChangedEventArgs<ColorContainer> e)
    {
      ((CollectionChangedEventHandler<ColorContainer>)_events?[_eventItemReplaced])?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="ItemsCleared"/> event.
    /// </summary>
    /// <param name="e">An <see cref="CollectionChangedEventArgs{ColorContainer}"/> that contains the event data.</param>
    protected virtual void OnItemsCleared(CollectionChangedEventArgs<ColorContainer> e)
    {
      ((CollectionChangedEventHandler<ColorContainer>)_events?[_eventItemsCleared])?.Invoke(this, e);
    }

    /// <summary>
    /// Removes the color container from the collection at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the item to remove.</param>
    protected virtual void RemoveItem(int index)
    {
      ColorContainer item;

      item = _items[index];
      // The key is taken from the current name, so an item renamed since insertion may be missed
      // in its old bucket.
      string key = GetKeyForItem(item);

      if (key != null && _nameLookup.TryGetValue(key, out SmallList<ColorContainer> value))
      {
        // The whole bucket is dropped when it would become empty so Contains(string) stays
        // accurate.
        if (value.Count == 1)
        {
          _nameLookup.Remove(key);
        }
        else
        {
          value.Remove(item);
        }
      }

      _items.RemoveAt(index);

      CollectionChangedEventArgs<ColorContainer> e;

      e = new CollectionChangedEventArgs<ColorContainer>(index, item);

      OnItemRemoved(e);
      OnCollectionChanged(e);
    }

    /// <summary>
    /// Sets the color container at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the item to replace.</param>
    /// <param name="item">The new value for the color container.</param>
    protected virtual void SetItem(int index, ColorContainer item)
    {
      // The name lookup is not touched: the replaced item stays indexed and the new one is not
      // added.
      _items[index] = item;

      CollectionChangedEventArgs<ColorContainer> e;

      e = new CollectionChangedEventArgs<ColorContainer>(index, item);

      OnItemReplaced(e);
      OnCollectionChanged(e);
    }

    private void RebuildNameLookup()
    {
      _nameLookup.Clear();

      foreach (ColorContainer item in _items)
      {
        UpdateKey(item);
      }
    }

    private void UpdateKey(ColorContainer item)
    {
      string key;

      key = GetKeyForItem(item);

      if (key != null)
      {
        if (!_nameLookup.TryGetValue(key, out SmallList<ColorContainer> bucket))
        {
          bucket = new SmallList<ColorContainer>();
          _nameLookup.Add(key, bucket);
        }

        // Duplicates are allowed in a bucket; keyed lookup detects and rejects them later.
        bucket.Add(item);
      }
    }

    private string GetKeyForItem(ColorContainer item)
    {
      return item.Name;
    }

    #endregion

    #region IList Interface

    /// <summary>
    /// Gets or sets the element at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the element to get or set.</param>
    /// <returns>The <see cref="ColorContainer"/> at the specified <paramref name="index"/>.</returns>
    public ColorContainer this[int index]
    {
      get
      {
        return _items[index];
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException(nameof(value));
        }

        // Throws IndexOutOfRangeException rather than ArgumentOutOfRangeException; the getter
        // instead relies on the list's own exception.
        if (index < 0 || index >= Count)
        {
          throw new IndexOutOfRangeException();
        }

        SetItem(index, value);
      }
    }

    /// <summary>
    /// Adds an object to the end of the <see cref="ColorContainerCollection"/>.
    /// </summary>
    /// <param name="item">The object to be added to the end of the <see cref="ColorContainerCollection"/>.</param>
    /// <exception cref="ArgumentNullException"><paramref name="item" /> is <c>null</c>.</exception>
    public void Add(ColorContainer item)
    {
      if (item == null)
      {
        throw new ArgumentNullException(nameof(item));
      }

      // Appending is an insert at Count so subclasses overriding InsertItem see every addition.
      InsertItem(Count, item);
    }

    /// <summary>
    /// Removes all elements from the <see cref="ColorContainerCollection" />.
    /// </summary>
    public void Clear()
    {
      ClearItems();
    }

    /// <summary>
    /// Determines whether an element is in the <see cref="ColorContainerCollection" />.
    /// </summary>
    /// <param name="item">The <see cref="ColorContainer" /> to locate in the <see cref="ColorContainerCollection" />.</param>
    /// <returns><c>true</c> if <paramref name="item" /> is found in the <see cref="ColorContainerCollection" />; otherwise, <c>false</c>.</returns>
    public bool Contains(ColorContainer item)
    {
      return _items.Contains(item);
    }

    /// <summary>
    /// Copies the entire <see cref="ColorContainerCollection" /> to a compatible one-dimensional
    /// <see cref="ColorContainer" /> array, starting at the specified index of
    /// the target array.
    /// </summary>
    /// <param name="array">The one-dimensional <see cref="ColorContainer" /> array that is the
    /// destination of the elements copied from <see cref="ColorContainerCollection" />. The <see cref="Array" /> must
    /// have zero-based indexing.</param>
    /// <param name="arrayIndex">The zero-based index in <paramref name="array" /> at which copying begins.</param>
    /// <exception cref="ArgumentNullException"><paramref name="array" /> is <c>null</c>.</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="arrayIndex" /> is less than 0.</exception>
    /// <exception cref="ArgumentException">
    /// <para>The number of elements in the source <see cref="ColorContainerCollection" /> is
    /// greater than the available space from <paramref name="arrayIndex" /> to the end of the
    /// destination <paramref name="array" />.</para>
    /// <para>-or-</para>
    /// <para>Type <see cref="ColorContainer" /> cannot be cast automatically to the type of the destination <paramref name="array" />.</para>
    /// </exception>
    public void CopyTo(ColorContainer[] array, int arrayIndex)
    {
      _items.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Returns an enumerator that iterates through the <see cref="ColorContainerCollection" />.
    /// </summary>
    /// <returns>An <see cref="IEnumerator{ColorContainer}" /> that can be used to iterate through the collection.</returns>
    public IEnumerator<ColorContainer> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    /// <summary>
    /// Determines the index of a specific item in the <see cref="ColorContainerCollection" />.
    /// </summary>
    /// <param name="item">The object to locate in the <see cref="ColorContainerCollection" />.</param>
    /// <returns>The index of <paramref name="item" /> if found in the collection; otherwise, -1. </returns>
    public int IndexOf(ColorContainer item)
    {
      // Null is rejected here so Remove(null) simply returns false.
      return item == null ? -1 : _items.IndexOf(item);
    }

    /// <summary>
    /// Inserts a color container into the <see cref="ColorContainerCollection" /> at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index at which <paramref name="item" /> should be inserted.</param>
    /// <param name="item">The <see cref="ColorContainer" /> to insert into the <see cref="ColorContainerCollection" />.</param>
    /// <exception cref="IndexOutOfRangeException">
    ///   <paramref name="index" /> is not a valid index in the <see cref="ColorContainerCollection" />.
    /// </exception>
    /// <exception cref="ArgumentNullException"><paramref name="item" /> is <c>null</c>.</exception>
    public void Insert(int index, ColorContainer item)
    {
      if (item == null)
      {
        throw new ArgumentNullException(nameof(item));
      }

      // Count itself is allowed so an insert can append at the end.
      if (index < 0 || index > Count)
      {
        throw new IndexOutOfRangeException();
      }

      InsertItem(index, item);
    }

    /// <summary>
    /// Removes the first occurrence of a specific object from the <see cref="ColorContainerCollection" />.
    /// </summary>
    /// <param name="item">The object to remove from the <see cref="ColorContainerCollection" />.</param>
    /// <returns>
    /// <c>true</c> if <paramref name="item" /> was successfully removed from the <see cref="ColorContainerCollection" />;
    /// otherwise, <c>false</c>. This method also returns <c>false</c> if <paramref name="item" /> is not found in
    /// the original <see cref="ColorContainerCollection" />.
    /// </returns>
    public bool Remove(ColorContainer item)
    {
      int index;

      index = IndexOf(item);

      if (index != -1)
      {
        RemoveItem(index);
      }

      return index != -1;
    }

    /// <summary>
    /// Removes the color container at the specified index of the <see cref="ColorContainerCollection" />.
    /// </summary>
    /// <param name="index">The zero-based index of the item to remove.</param>
    /// <exception cref="IndexOutOfRangeException">
    ///   <paramref name="index" /> is not a valid index in the <see cref="ColorContainerCollection" />.
    /// </exception>
    public void RemoveAt(int index)
    {
      if (index < 0 || index >= Count)
      {
        throw new IndexOutOfRangeException();
      }

      RemoveItem(index);
    }

    #endregion

    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    /// <summary>
    /// Gets the number of elements actually contained in the <see cref="ColorContainerCollection" />.
    /// </summary>
    /// <value>The number of elements actually contained in the <see cref="ColorContainerCollection" />.</value>
    public int Count
    {
      get
      {
        return _items.Count;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="ColorContainerCollection" /> is read-only.
    /// </summary>
    /// <value><c>false</c>.</value>
    public bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets the list of event handlers that are attached to this component.
    /// </summary>
    /// <value>
    /// An <see cref="EventHandlerList" /> of event handlers.
    /// </value>
    protected EventHandlerList Events
    {
      get
      {
        return _events ?? (_events = new EventHandlerList());
      }
    }
  }
}
