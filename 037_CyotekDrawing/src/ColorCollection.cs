using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Represents a collection of colors, using the class <see cref="ColorEntry"/>.
  /// </summary>
  public class ColorCollection : IList<ColorEntry>, IEquatable<ColorCollection>
  {
    #region  Static Fields

    /// <summary>
    /// The CollectionChanged event name.
    /// </summary>
    private static readonly object _eventCollectionChanged = new object();

    /// <summary>
    /// The ItemInserted event name.
    /// </summary>
    private static readonly object _eventItemInserted = new object();

    /// <summary>
    /// The ItemRemoved event name.
    /// </summary>
    private static readonly object _eventItemRemoved = new object();

    /// <summary>
    /// The ItemReplaced event name.
    /// </summary>
    private static readonly object _eventItemReplaced = new object();

    /// <summary>
    /// The ItemsCleared event name.
    /// </summary>
    private static readonly object _eventItemsCleared = new object();

    #endregion

    #region  Instance Fields

    /// <summary>
    /// A dictionary that cotnains references to all the child items in the color collection in a list structure allowing for faster search times.
    /// </summary>
    private readonly IDictionary<string, SmallList<ColorEntry>> _nameLookup;

    /// <summary>
    /// A list that contains all the items in the collection
    /// </summary>
    private readonly List<ColorEntry> _items;

    /// <summary>
    /// Contains a reference to the events handler list
    /// </summary>
    private EventHandlerList _events;

    #endregion

    #region  Constructors

    /// <summary>
    /// Initializes a new instance of the ColorCollection class.
    /// </summary>
    public ColorCollection()
    {
      // The list keeps order; the lookup maps each name to every entry that has it.
      _items = new List<ColorEntry>();
      // Name lookup ignores case, so "Red" and "red" share one key and count as duplicates in
      // TryGetValue.
      _nameLookup = new Dictionary<string, SmallList<ColorEntry>>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Initializes a new instance of the ColorCollection class using the specified colors.
    /// </summary>
    /// <param name="items">An array of <see cref="Color"/> values</param>
    public ColorCollection(IEnumerable<Color> items)
      : this()
    {
      foreach (Color item in items)
      {
        // Each System.Drawing.Color is wrapped as an Rgba8Color so that alpha is kept.
        this.Add(Rgba8Color.FromArgb(item));
      }
    }

    /// <summary>
    /// Initializes a new instance of the ColorCollection class using the specified colors.
    /// </summary>
    /// <param name="items">An array of <see cref="ColorEntry"/> values</param>
    public ColorCollection(IEnumerable<ColorEntry> items)
      : this()
    {
      this.AddRange(items);
    }

    #endregion

    #region  Events

    /// <summary>
    /// Occurs when the collection is modified.
    /// </summary>
    public event CollectionChangedEventHandler<ColorEntry> CollectionChanged
    {
      // The handler list is created on first use by the Events property, so a collection with no
      // subscribers never allocates one.
      add { Events.AddHandler(_eventCollectionChanged, value); }
      remove { Events.RemoveHandler(_eventCollectionChanged, value); }
    }

    /// <summary>
    /// Occurs when an item is inserted into the collection.
    /// </summary>
    public event CollectionChangedEventHandler<ColorEntry> ItemInserted
    {
      add { Events.AddHandler(_eventItemInserted, value); }
      remove { Events.RemoveHandler(_eventItemInserted, value); }
    }

    /// <summary>
    /// Occurs when an item is removed from the collection.
    /// </summary>
    public event CollectionChangedEventHandler<ColorEntry> ItemRemoved
    {
      add { Events.AddHandler(_eventItemRemoved, value); }
      remove { Events.RemoveHandler(_eventItemRemoved, value); }
    }

    /// <summary>
    /// Occurs when an item is replaced within the collection.
    /// </summary>
    public event CollectionChangedEventHandler<ColorEntry> ItemReplaced
    {
      add { Events.AddHandler(_eventItemReplaced, value); }
      remove { Events.RemoveHandler(_eventItemReplaced, value); }
    }

    /// <summary>
    /// Occurs when the contents of the collection are cleared.
    /// </summary>
    public event CollectionChangedEventHandler<ColorEntry> ItemsCleared
    {
      add { Events.AddHandler(_eventItemsCleared, value); }
      remove { Events.RemoveHandler(_eventItemsCleared, value); }
    }

    #endregion

    #region  Properties

    /// <summary>
    /// Gets the <see cref="ColorEntry" /> with the specified name
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns>
    /// The value associated with the specified key. If the specified key is not found, a get operation throws a <see cref="KeyNotFoundException"/>, or a set operation creates a new element with the specified key.
    /// </returns>
    /// <exception cref="ArgumentNullException"><paramref name="key"/> is null.</exception>
    public ColorEntry this[string key]
    {
      get
      {
        ColorEntry result;

        // Returns null for a name that is not present instead of throwing. Like TryGetValue, it
        // throws when the name is shared by more than one entry.
        this.TryGetValue(key, out result);

        return result;
      }
    }

    #endregion

    #region  Methods

    /// <summary>
    /// Adds a range of objects to the collection
    /// </summary>
    /// <param name="items">The items.</param>
    /// <exception cref="ArgumentNullException"><paramref name="items"/> is null.</exception>
    public void AddRange(IEnumerable<ColorEntry> items)
    {
      foreach (ColorEntry item in items)
      {
        this.Add(item);
      }
    }

    /// <summary>
    /// Indicates whether the <see cref="ColorCollection"/> contains an entry with the specified name.
    /// </summary>
    /// <param name="key">The name to locate in the collection.</param>
    /// <returns><c>true</c> if the collection contains an entry with the specified name; otherwise, <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="key"/> is null.</exception>
    public bool Contains(string key)
    {
      // The lookup ignores case, so this matches names regardless of case. Entries with a null
      // name are never in the lookup.
      return _nameLookup.ContainsKey(key);
    }

    /// <inheritdoc />
    public void Sort()
    {
      // A null comparer makes List.Sort use the default comparer for ColorEntry.
      this.Sort(0, this.Count, null);
    }

    /// <inheritdoc />
    public void Sort(Comparison<ColorEntry> comparison)
    {
      _items.Sort(comparison);

      // Each sort rebuilds the name lookup so every name list follows the new item order.
      this.RebuildNameLookup();
    }

    /// <summary>
    /// Sorts the elements in the entire <see cref="ColorCollection"/> using the specified <see cref="IComparer{T}"/>.
    /// </summary>
    /// <inheritdoc />
    public void Sort(IComparer<ColorEntry> comparer)
    {
      this.Sort(0, this.Count, comparer);
    }

    /// <inheritdoc />
    public void Sort(int index, int count, IComparer<ColorEntry> comparer)
    {
      _items.Sort(index, count, comparer);

      this.RebuildNameLookup();
    }

    /// <summary>
    /// Gets the color for the specified key
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    /// <returns>
    /// The corresponding color, if found; otherwise null.
    /// </returns>
    /// <exception cref="ArgumentNullException"><paramref name="key"/> is null.</exception>
    public bool TryGetValue(string key, out ColorEntry value)
    {
      SmallList<ColorEntry> values;
      bool result;

      // Checked here because the dictionary would otherwise throw its own exception for a null
      // key.
      if (key == null)
      {
        throw new ArgumentNullException("key");
      }

      result = _nameLookup.TryGetValue(key, out values);

      if (result)
      {
        // A name used by more than one entry is ambiguous, so lookup throws rather than pick one.
        if (values.Count > 1)
        {
          throw new ArgumentException("Multiple values found for key.");
        }

        value = values[0];
      }
      else
      {
        value = null;
      }

      return result;
    }

    /// <summary>
    /// Removes all items from the collection.
    /// </summary>
    protected virtual void ClearItems()
    {
      CollectionChangedEventArgs<ColorEntry> e;

      // Handlers must be detached while the items are still in the list, because
      // RemoveEventHandlers looks each item up by index.
      for (int i = 0; i < this.Count; i++)
      {
        this.RemoveEventHandlers(i);
      }

      _items.Clear();
      _nameLookup.Clear();

      // Index -1 and a null item mark that the change covers the whole collection, not one entry.
      e = new CollectionChangedEventArgs<ColorEntry>(-1, null);

      // The specific event is raised before the general CollectionChanged, matching insert, remove
      // and replace.
      this.OnItemsCleared(e);
      this.OnCollectionChanged(e);
    }

    /// <summary>
    /// Inserts an element into the collection at the specified index.
    /// </summary>
    /// <param name="index">The object's index in the collection.</param>
    /// <param name="item">The object to add or remove.</param>
    protected virtual void InsertItem(int index, ColorEntry item)
    {
      CollectionChangedEventArgs<ColorEntry> e;

      // The item goes into the list first, so handlers raised below see it at the given index.
      _items.Insert(index, item);

      // Names are kept in the lookup in insertion order; a duplicate name adds the item to the
      // existing list.
      this.UpdateKey(item);
      this.AddEventHandlers(item);

      e = new CollectionChangedEventArgs<ColorEntry>(index, item);

      this.OnItemInserted(e);
      this.OnCollectionChanged(e);
    }

    /// <summary>
    /// Called when the collection has been modified.
    /// </summary>
    /// <param name="e">The <see cref="CollectionChangedEventArgs&lt;T&gt;"/> instance containing the event data.</param>
    protected virtual void OnCollectionChanged(CollectionChangedEventArgs<ColorEntry> e)
    {
      ((CollectionChangedEventHandler<ColorEntry>)Events[_eventCollectionChanged])?.Invoke(this, e);
    }

    /// <summary>
    /// Called when an item has been inserted into the collection.
    /// </summary>
    /// <param name="e">The <see cref="CollectionChangedEventArgs&lt;T&gt;"/> instance containing the event data.</param>
    protected virtual void OnItemInserted(CollectionChangedEventArgs<ColorEntry> e)
    {
      ((CollectionChangedEventHandler<ColorEntry>)Events[_eventItemInserted])?.Invoke(this, e);
    }

    /// <summary>
    /// Called when an item has been removed from the collection.
    /// </summary>
    /// <param name="e">The <see cref="CollectionChangedEventArgs&lt;T&gt;"/> instance containing the event data.</param>
    protected virtual void OnItemRemoved(CollectionChangedEventArgs<ColorEntry> e)
    {
      ((CollectionChangedEventHandler<ColorEntry>)Events[_eventItemRemoved])?.Invoke(this, e);
    }

    /// <summary>
    /// Called when an item in the collection has been replaced.
    /// </summary>
    /// <param name="e">The <see cref="CollectionChangedEventArgs&lt;T&gt;"/> instance containing the event data.</param>
    protected virtual void OnItemReplaced(CollectionChangedEventArgs<ColorEntry> e)
    {
      ((CollectionChangedEventHandler<ColorEntry>)Events[_eventItemReplaced])?.Invoke(this, e);
    }

    /// <summary>
    /// Called when the collection has been cleared.
    /// </summary>
    /// <param name="e">The <see cref="CollectionChangedEventArgs&lt;T&gt;"/> instance containing the event data.</param>
    protected virtual void OnItemsCleared(CollectionChangedEventArgs<ColorEntry> e)
    {
      ((CollectionChangedEventHandler<ColorEntry>)Events[_eventItemsCleared])?.Invoke(this, e);
    }

    /// <summary>
    /// Removes the item at the specified index
    /// </summary>
    /// <param name="index">The index.</param>
    protected virtual void RemoveItem(int index)
    {
      CollectionChangedEventArgs<ColorEntry> e;

      ColorEntry item = _items[index];
      // The key is read before removal, so an entry renamed since it was added may not be found
      // under its old key.
      string key = this.GetKeyForItem(item);

      // Handlers are detached by index, so this has to run before RemoveAt shifts the list.
      this.RemoveEventHandlers(index);

      if (key != null)
      {
        SmallList<ColorEntry> names;

        if (_nameLookup.TryGetValue(key, out names))
        {
          // The last entry for a name removes the key entirely, so Contains(string) then returns
          // false.
          if (names.Count == 1)
          {
            _nameLookup.Remove(key);
          }
          else
          {
            // SmallList.Remove is called with the item itself, so only this entry is dropped when
            // several share the name.
            names.Remove(item);
          }
        }
      }

      _items.RemoveAt(index);

      e = new CollectionChangedEventArgs<ColorEntry>(index, item);

      this.OnItemRemoved(e);
      this.OnCollectionChanged(e);
    }

    /// <summary>
    /// Replaces the element at the specified index
    /// </summary>
    /// <param name="index">The object's index in the collection.</param>
    /// <param name="item">The new value for the element at the specified index. The value can be null for reference types.</param>
    /// <exception cref="ArgumentOutOfRangeException"><para>The <paramref name="index"/> is not a valid index in the ColorCollection.</para>
    /// </exception>
    protected virtual void SetItem(int index, ColorEntry item)
    {
      CollectionChangedEventArgs<ColorEntry> e;

      // Handlers on the outgoing item are detached by index before the slot is overwritten.
      this.RemoveEventHandlers(index);
      this.AddEventHandlers(item);

      _items[index] = item;

      // Rebuilt in full because the old item's name may differ from the new one, and a shared-name
      // list must keep list order.
      this.RebuildNameLookup();

      e = new CollectionChangedEventArgs<ColorEntry>(index, item);

      this.OnItemReplaced(e);
      this.OnCollectionChanged(e);
    }

    /// <summary>
    /// Rebuilds the name lookup
    /// </summary>
    private void RebuildNameLookup()
    {
      // Clears all keys and re-adds every item in list order, so each name list matches the order
      // of _items.
      _nameLookup.Clear();

      foreach (ColorEntry item in _items)
      {
        this.UpdateKey(item);
      }
    }

    /// <summary>
    /// Updates the name of the key.
    /// </summary>
    /// <param name="item">The item.</param>
    private void UpdateKey(ColorEntry item)
    {
      string key = this.GetKeyForItem(item);

      // Entries with a null name are kept in the list but never added to the name lookup.
      if (key != null)
      {
        SmallList<ColorEntry> values;

        if (!_nameLookup.TryGetValue(key, out values))
        {
          values = new SmallList<ColorEntry>();
          _nameLookup.Add(key, values);
        }

        values.Add(item);
      }
    }

    /// <summary>
    /// Adds the specified event handlers.
    /// </summary>
    /// <param name="item">The item.</param>
    private void AddEventHandlers(INotifyPropertyChanged item)
    {
      // Every item must implement INotifyPropertyChanged; a property change on a child is reported
      // as a collection change.
      item.PropertyChanged += this.ChildPropertyChangedHandler;
    }

    /// <summary>
    /// Handles the property changed handler for children
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
    private void ChildPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
    {
      ColorEntry item;

      item = sender as ColorEntry;

      // IndexOf searches the list on every property change, so each notification costs time in
      // proportion to the size of the list. A rename raises this event but does not update the
      // name lookup.
      this.OnCollectionChanged(new ColorEntryCollectionChangedEventArgs(this.IndexOf(item), item));
    }

    /// <summary>
    /// Removes the specified event handlers.
    /// </summary>
    /// <param name="index">The item.</param>
    private void RemoveEventHandlers(int index)
    {
      // Reads through the int indexer, so the index must still be valid when this is called.
      INotifyPropertyChanged item = this[index];

      item.PropertyChanged -= this.ChildPropertyChangedHandler;
    }

    /// <summary>
    /// Gets the key for an item
    /// </summary>
    /// <returns>The key of the specified item; otherwise null.</returns>
    private string GetKeyForItem(ColorEntry item)
    {
      return item.Name;
    }
    #endregion

    /// <summary>
    /// Gets or sets the element at the specified index.
    /// </summary>
    /// <value>The element at the specified index.</value>
    public ColorEntry this[int index]
    {
      get { return _items[index]; }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }

        // A new value may only replace an existing slot; index Count is rejected here, unlike in
        // Insert.
        if ((index < 0) || (index >= this.Count))
        {
          throw new IndexOutOfRangeException();
        }

        this.SetItem(index, value);
      }
    }

    /// <summary>
    /// Adds the specified item to the collection.
    /// </summary>
    /// <param name="item">The value to add.</param>
    /// <exception cref="ArgumentNullException"><paramref name="item"/> is null.</exception>
    public void Add(ColorEntry item)
    {
      if (item == null)
      {
        throw new ArgumentNullException("item");
      }

      // Adding is inserting at Count, so the same events and lookup update apply.
      this.InsertItem(this.Count, item);
    }

    /// <summary>
    /// Removes all elements from the collection.
    /// </summary>
    public void Clear()
    {
      this.ClearItems();
    }

    /// <summary>
    /// Determines whether the collection contains a specific value.
    /// </summary>
    /// <param name="item">The object to locate in the collection.</param>
    /// <returns><c>true</c> if item is found in the collection; otherwise, <c>false</c>.</returns>
    public bool Contains(ColorEntry item)
    {
      return _items.Contains(item);
    }

    /// <summary>
    /// Copies the elements of the collection to an array, starting at a particular array index.
    /// </summary>
    /// <param name="array">The one-dimensional array that is the destination of the elements copied from the collection.</param>
    /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
    public void CopyTo(ColorEntry[] array, int arrayIndex)
    {
      _items.CopyTo(array, arrayIndex);
    }

    /// <inheritdoc />
    public IEnumerator<ColorEntry> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    /// <summary>
    /// Determines the index of a specific item in the collection.
    /// </summary>
    /// <param name="item">The object to locate in the collection.</param>
    /// <returns>The index of item if found in the list; otherwise, -1.</returns>
    public int IndexOf(ColorEntry item)
    {
      return _items.IndexOf(item);
    }

    /// <summary>
    /// Inserts an item to the collection at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index at which value should be inserted.</param>
    /// <param name="item">The value to insert.</param>
    /// <exception cref="ArgumentOutOfRangeException"><para>The <paramref name="index"/> is not a valid index in the ColorCollection.</para>
    /// </exception>
    /// <exception cref="ArgumentNullException"><paramref name="item"/> is null.</exception>
    public void Insert(int index, ColorEntry item)
    {
      if (item == null)
      {
        throw new ArgumentNullException("item");
      }

      // Index Count is allowed and appends the item.
      if ((index < 0) || (index > this.Count))
      {
        throw new IndexOutOfRangeException();
      }

      this.InsertItem(index, item);
    }

    /// <summary>
    /// Removes the first occurrence of a specific object from the collection.
    /// </summary>
    /// <param name="item">The object to remove from the collection.</param>
    /// <returns><c>true</c> if item was successfully removed from the collection; otherwise, <c>false</c>.
    /// This method also returns <c>false</c> if item is not found in the original collection.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="item"/> is null.</exception>
    public bool Remove(ColorEntry item)
    {
      int index;

      // Compares with List.IndexOf, which uses the entry's own equality rather than its name.
      index = this.IndexOf(item);

      if (index != -1)
      {
        this.RemoveItem(index);
      }

      return index != -1;
    }

    /// <summary>
    /// Removes the <see cref="IList"/> item at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the item to remove.</param>
    /// <exception cref="ArgumentOutOfRangeException">
    ///   <para>The <paramref name="index"/> is not a valid index in the color collection.</para>
    /// </exception>
    public void RemoveAt(int index)
    {
      // Checked here so a bad index fails before RemoveItem detaches handlers or edits the lookup.
      if ((index < 0) || (index >= this.Count))
      {
        throw new IndexOutOfRangeException();
      }

      this.RemoveItem(index);
    }

    /// <summary>
    /// Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>
    /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
    /// </returns>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #region  IList<ColorEntry> Members

    /// <summary>
    /// Gets the number of elements contained in the collection.
    /// </summary>
    /// <returns>
    /// The number of elements contained in the collection.
    /// </returns>
    public int Count
    {
      get { return _items.Count; }
    }

    /// <summary>
    /// Gets a value indicating whether the collection is read-only.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if the collection is read-only; otherwise, <c>false</c>.
    /// </returns>
    public bool IsReadOnly
    {
      get { return false; }
    }

    /// <summary>
    /// Gets the events handler list
    /// </summary>
    /// <value>The events.</value>
    protected EventHandlerList Events
    {
      get
      {
        // Created only when first needed; the On... methods also read Events, so raising an event
        // allocates the list too.
        if (_events == null)
        {
          _events = new EventHandlerList();
        }

        return _events;
      }
    }
    #endregion

    #region  ICollection<Color> Members

    /// <summary>
    /// Adds the specified color to the collection
    /// </summary>
    /// <param name="color">The <see cref="Color" /> to add.</param>
    /// <exception cref="ArgumentNullException"><paramref name="color"/> is null.</exception>
    public void Add(Color color)
    {
      // Color is a struct and cannot be null; it is wrapped as an Rgba8Color with alpha kept.
      this.Add(Rgba8Color.FromArgb(color));
    }

    /// <summary>
    /// Adds a range of objects to the collection
    /// </summary>
    /// <param name="items">The items.</param>
    /// <exception cref="ArgumentNullException"><paramref name="items"/> is null.</exception>
    public void AddRange(IEnumerable<Color> items)
    {
      foreach (Color item in items)
      {
        this.Add(item);
      }
    }

    /// <summary>
    /// Clones the color collection
    /// </summary>
    /// <returns>The cloned collection.</returns>
    public ColorCollection Clone()
    {
      ColorCollection result;

      result = new ColorCollection();

      for (int i = 0; i < _items.Count; i++)
      {
        // The same entry instances are added to the new collection, not copies made with
        // ColorEntry.Clone, so both collections share their entries.
        result.Add(_items[i]);
      }

      return result;
    }

    /// <summary>
    /// Checks to see if the entry exists
    /// </summary>
    /// <param name="color">The color to check for.</param>
    /// <returns>
    ///   <c>true</c> if exists; otherwise, <c>false</c>.
    /// </returns>
    public bool Contains(Color color)
    {
      return this.IndexOf(color) != -1;
    }

    /// <summary>
    /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
      ColorCollection other;

      other = obj as ColorCollection;

      // The typed Equals does an element-by-element comparison in list order.
      return other != null && this.Equals(other);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
    /// </returns>
    public override int GetHashCode()
    {
      // XOR ignores order, so two collections with the same entries in a different order share a
      // hash code. An entry that appears twice cancels itself out.
      return _items.Aggregate(0, (current, value) => current ^ value.GetHashCode());
    }
    #endregion

    #region  IList<Color> Members

    /// <summary>
    /// Determines the index of a specific item in the collection
    /// </summary>
    /// <param name="color">The color to locate.</param>
    /// <returns>The index of item if found in the list; otherwise, -1.</returns>
    public int IndexOf(Color color)
    {
      // Matches on the packed ARGB value, so alpha must match as well.
      return this.IndexOf(color.ToArgb());
    }

    /// <summary>
    /// Determines the index of a specific item in the collection
    /// </summary>
    /// <param name="argb">An ARGB color to locate.</param>
    /// <returns>The index of item if found in the list; otherwise, -1.</returns>
    public int IndexOf(int argb)
    {
      int result;

      result = -1;

      for (int i = 0; i < this.Count; i++)
      {
        // Returns the first match, so of several entries with the same ARGB only the earliest is
        // found.
        if (this[i].ToArgb() == argb)
        {
          result = i;
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Sorts the colors in the collection using the specified order
    /// </summary>
    /// <param name="order">The order to sort by.</param>
    public void Sort(ColorComparison order)
    {
      // Each case routes to the Sort overload that rebuilds the name lookup afterwards.
      switch (order)
      {
        case ColorComparison.Hue:
          this.Sort(ColorComparer.Hue);
          break;
        case ColorComparison.Brightness:
          this.Sort(ColorComparer.Brightness);
          break;
        case ColorComparison.Value:
          this.Sort(ColorComparer.Value);
          break;
        default:
          throw new ArgumentOutOfRangeException("order", order, null);
      }
    }

    /// <summary>
    /// Returns the color collection as an array
    /// </summary>
    /// <returns>An array of <see cref="Color" /> values representing the collection.</returns>
    public Color[] ToColorArray()
    {
      Color[] result;
      int count;

      count = this.Count;
      result = new Color[count];

      for (int i = 0; i < count; i++)
      {
        // ToColor is called on each entry, so every color space is returned as a
        // System.Drawing.Color.
        result[i] = this[i].ToColor();
      }

      return result;
    }
    #endregion

    #region  IEquatable<ColorCollection> Members

    /// <summary>
    /// Determines whether the specified <see cref="ColorCollection"/> is equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="ColorCollection" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="ColorCollection" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals(ColorCollection other)
    {
      bool result;

      // A null or different-length collection is unequal without comparing any entries.
      result = other != null && other.Count == this.Count;

      if (result)
      {
        for (int i = 0; i < this.Count; i++)
        {
          ColorEntry otherChannel = other[i];
          ColorEntry myChannel = this[i];

          // Order matters: the same entries in a different order are not equal.
          if (!otherChannel.Equals(myChannel))
          {
            result = false;
            break;
          }
        }
      }

      return result;
    }
    #endregion
  }
}
