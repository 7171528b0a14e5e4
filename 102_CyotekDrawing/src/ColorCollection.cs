/*
 * Keeps an ordered, mutable list of ColorEntry objects together with a case-insensitive index from
 * each name to the entries carrying it. Every add, insert, remove, replace and clear funnels into
 * InsertItem, RemoveItem, SetItem or ClearItems. These keep the list, the name index and each
 * entry's PropertyChanged subscription in step, then raise a specific event followed by
 * CollectionChanged. Sorting reorders the list and rebuilds the whole name index. Handlers live in
 * an EventHandlerList created only when the first handler is added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Cyotek.Drawing
{
  public class ColorCollection : IEquatable<ColorCollection>, IList<ColorEntry>
  {
    #region Static Read-only Fields

    /// <summary>
    /// Static objects used only as keys for each event's slot in the instance's EventHandlerList.
    /// </summary>
    private static readonly object _eventCollectionChanged = new object();

    private static readonly object _eventItemInserted = new object();

    private static readonly object _eventItemRemoved = new object();

    private static readonly object _eventItemReplaced = new object();

    private static readonly object _eventItemsCleared = new object();

    #endregion

    #region Fields

    private readonly List<ColorEntry> _items;

    /// <summary>
    /// Several entries may share a name, so each key maps to a list; lookups by name treat more
    /// than one match as an error.
    /// </summary>
    private readonly IDictionary<string, SmallList<ColorEntry>> _nameLookup;

    private EventHandlerList _events;

    #endregion

    #region Constructors

    /// <summary>
    /// Each Color is wrapped as an Rgba8Color before being added.
    /// </summary>
    public ColorCollection(IEnumerable<Color> items)
      : this()
    {
      foreach (Color color in items)
      {
        this.Add(Rgba8Color.FromArgb(color));
      }
    }

    public void Add(Color color)
      => Add(Rgba8Color.FromArgb(color));

    public void AddRange(IEnumerable<Color> items)
    {
      foreach (Color color in items)
      {
        Add(color);
      }
    }

    /// <summary>
    /// Shallow copy: the clone holds the same ColorEntry objects and subscribes to them too, so a
    /// property change on a shared entry raises CollectionChanged in both collections. Event
    /// handlers are not copied.
    /// </summary>
    public ColorCollection Clone()
    {
      ColorCollection clone;
      int i;

      clone = new ColorCollection();

      for (i = 0; i < _items.Count; i++)
      {
        clone.Add(_items[i]);
      }

      return clone;
    }

    public bool Contains(Color color)
      => IndexOf(color) != -1;

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
    /// <param name="obj">The object to compare with the current object. </param>
    public override bool Equals(object obj)
    {
      ColorCollection other;

      other = obj as ColorCollection;

      return other != null && this.Equals(other);
    }

    /// <summary>
    /// XOR ignores order, and pairs of equal hashes cancel: two entries hashing to 5 give 0, the
    /// same as an empty collection.
    /// </summary>
    public override int GetHashCode()
      => this.Aggregate(0, (current, value) => current ^ value.GetHashCode());

    public int IndexOf(Color color)
      => IndexOf(color.ToArgb());

    /// <summary>
    /// Linear scan comparing each entry's ToArgb value; it returns the first match or -1.
    /// </summary>
    public int IndexOf(int argb)
    {
      int result;

      result = -1;

      for (int i = 0; i < this.Count; i++)
      {
        if (this[i].ToArgb() == argb)
        {
          result = i;
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Any other value throws ArgumentOutOfRangeException, and each listed case lands in a Sort
    /// overload that rebuilds the name index.
    /// </summary>
    public void Sort(ColorComparison order)
    {
      switch (order)
      {
        case ColorComparison.Hue:
          Sort(ColorComparer.Hue);
          break;
        case ColorComparison.Brightness:
          Sort(ColorComparer.Brightness);
          break;
        case ColorComparison.Value:
          Sort(ColorComparer.Value);
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(order), order, null);
      }
    }

    public Color[] ToColorArray()
    {
      Color[] colors;
      int length;

      length = this.Count;
      colors = new Color[length];

      for (int i = 0; i < length; i++)
      {
        colors[i] = this[i].ToColor();
      }

      return colors;
    }

    #endregion

    #region Implementation of IEquatable<ColorCollection>

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <returns>
    /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
    /// </returns>
    /// <param name="other">An object to compare with this object.</param>
    public bool Equals(ColorCollection other)
    {
      bool result;

      // Order matters here: the same entries in a different order compare unequal, though
      // GetHashCode would still match.
      result = other is not null && other.Count == this.Count;

      if (result && other is not null)
      {
        for (int i = 0; i < this.Count; i++)
        {
          ColorEntry b;
          ColorEntry a;

          a = other[i];
          b = this[i];

          if (!a.Equals(b))
          {
            result = false;
            break;
          }
        }
      }

      return result;
    }

    #endregion

    #region Constructors

    public ColorCollection()
    {
      _items = [];
      // OrdinalIgnoreCase makes 'Red' and 'red' the same key, so both entries end up in one list.
      _nameLookup = new Dictionary<string, SmallList<ColorEntry>>(StringComparer.OrdinalIgnoreCase);
    }

    public ColorCollection(IEnumerable<ColorEntry> items)
      : this()
      => AddRange(items);

    #endregion

    #region Events

    public event CollectionChangedEventHandler<ColorEntry> CollectionChanged
    {
      // Adding a handler creates the list through Events, while removal reads _events directly, so
      // removing from a collection with no handlers allocates nothing.
      add => this.Events.AddHandler(_eventCollectionChanged, value);
      remove => _events?.RemoveHandler(_eventCollectionChanged, value);
    }

    public event CollectionChangedEventHandler<ColorEntry> ItemInserted
    {
      add => this.Events.AddHandler(_eventItemInserted, value);
      remove => _events?.RemoveHandler(_eventItemInserted, value);
    }

    public event CollectionChangedEventHandler<ColorEntry> ItemRemoved
    {
      add => this.Events.AddHandler(_eventItemRemoved, value);
      remove => _events?.RemoveHandler(_eventItemRemoved, value);
    }

    public event CollectionChangedEventHandler<ColorEntry> ItemReplaced
    {
      add => this.Events.AddHandler(_eventItemReplaced, value);
      remove => _events?.RemoveHandler(_eventItemReplaced, value);
    }

    public event CollectionChangedEventHandler<ColorEntry> ItemsCleared
    {
      add => this.Events.AddHandler(_eventItemsCleared, value);
      remove => _events?.RemoveHandler(_eventItemsCleared, value);
    }

    #endregion

    #region IList<ColorEntry> Members

    public ColorEntry this[int index]
    {
      get => _items[index];
      set
      {
        if (value is null)
        {
          throw new ArgumentNullException(nameof(value));
        }

        // An out-of-range index throws IndexOutOfRangeException before SetItem touches any state.
        if (index < 0 || index >= this.Count)
        {
          throw new IndexOutOfRangeException();
        }

        SetItem(index, value);
      }
    }

    public void Add(ColorEntry item)
    {
      // Null is refused up front because InsertItem reads the entry's Name and subscribes to its
      // PropertyChanged event.
      if (item is null)
      {
        throw new ArgumentNullException(nameof(item));
      }

      InsertItem(this.Count, item);
    }

    public void Clear() => this.ClearItems();

    public bool Contains(ColorEntry item) => _items.Contains(item);

    public void CopyTo(ColorEntry[] array, int arrayIndex)
      => _items.CopyTo(array, arrayIndex);

    public IEnumerator<ColorEntry> GetEnumerator()
      => _items.GetEnumerator();

    /// <summary>
    /// Null short-circuits to -1 without searching, so Remove(null) returns false instead of
    /// throwing.
    /// </summary>
    public int IndexOf(ColorEntry item)
      => item is not null ? _items.IndexOf(item) : -1;

    public void Insert(int index, ColorEntry item)
    {
      if (item is null)
      {
        throw new ArgumentNullException(nameof(item));
      }

      // An index equal to Count is allowed and appends.
      if (index < 0 || index > this.Count)
      {
        throw new IndexOutOfRangeException();
      }

      InsertItem(index, item);
    }

    /// <summary>
    /// Only the first matching position is removed; the result says whether anything was found.
    /// </summary>
    public bool Remove(ColorEntry item)
    {
      int index;

      index = IndexOf(item);

      if (index != -1)
      {
        RemoveItem(index);
      }

      return index != -1;
    }

    public void RemoveAt(int index)
    {
      if (index < 0 || index >= this.Count)
      {
        throw new IndexOutOfRangeException();
      }

      this.RemoveItem(index);
    }

    #endregion

    #region Indexers

    /// <summary>
    /// Returns null for an unknown name. A null key throws ArgumentNullException, and a name shared
    /// by several entries throws ArgumentException, both from TryGetValue.
    /// </summary>
    public ColorEntry this[string key]
    {
      get
      {
        this.TryGetValue(key, out ColorEntry entry);

        return entry;
      }
    }

    #endregion

    #region ICollection<ColorEntry> Members

    public int Count => _items.Count;

    public bool IsReadOnly => false;

    #endregion

    #region Instance Methods

    public void AddRange(IEnumerable<ColorEntry> items)
    {
      foreach (ColorEntry item in items)
      {
        this.Add(item);
      }
    }

    /// <summary>
    /// Null gives false instead of throwing, unlike TryGetValue, and matching is case-insensitive.
    /// </summary>
    public bool Contains(string key)
      => key is not null && _nameLookup.ContainsKey(key);

    /// <summary>
    /// A null comparer makes List.Sort use the default comparer for ColorEntry.
    /// </summary>
    public void Sort()
      => this.Sort(0, this.Count, null);

    public void Sort(Comparison<ColorEntry> comparison)
    {
      _items.Sort(comparison);
      this.RebuildNameLookup();
    }

    public void Sort(IComparer<ColorEntry> comparer)
      => this.Sort(0, this.Count, comparer);

    public void Sort(int index, int count, IComparer<ColorEntry> comparer)
    {
      // Rebuilt after every sort, including partial ranges, so the name lists follow the new order
      // of _items.
      _items.Sort(index, count, comparer);
      this.RebuildNameLookup();
    }

    public bool TryGetValue(string key, out ColorEntry value)
    {
      bool result;

      if (key is null)
      {
        throw new ArgumentNullException(nameof(key));
      }

      // Entries named 'Red' and 'RED' share one key, so looking up 'red' finds two values and
      // throws, while a missing key returns false with a null value.
      result = _nameLookup.TryGetValue(key, out SmallList<ColorEntry> values);

      if (result && values is not null)
      {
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

    protected virtual void ClearItems()
    {
      CollectionChangedEventArgs<ColorEntry> e;

      // Handlers are detached by index while the items are still in the list, since
      // RemoveEventHandlers reads this[index].
      for (int i = 0; i < this.Count; i++)
      {
        this.RemoveEventHandlers(i);
      }

      _items.Clear();
      _nameLookup.Clear();

      // Clearing has no single position or item, so the arguments carry index -1 and a null item;
      // ItemsCleared fires before CollectionChanged.
      e = new CollectionChangedEventArgs<ColorEntry>(-1, null);

      this.OnItemsCleared(e);
      this.OnCollectionChanged(e);
    }

    protected virtual void InsertItem(int index, ColorEntry item)
    {
      CollectionChangedEventArgs<ColorEntry> e;

      // The item is stored, indexed by name if it has one and subscribed before any handler runs,
      // so handlers already see it through the indexer and IndexOf.
      _items.Insert(index, item);
      this.UpdateKey(item);
      this.AddEventHandlers(item);

      e = new CollectionChangedEventArgs<ColorEntry>(index, item);

      this.OnItemInserted(e);
      this.OnCollectionChanged(e);
    }

    /// <summary>
    /// _events is null until a handler is added, and the list returns null for a key with no
    /// handlers; either way nothing is invoked.
    /// </summary>
    protected virtual void OnCollectionChanged(CollectionChangedEventArgs<ColorEntry> e)
      => ((CollectionChangedEventHandler<ColorEntry>)_events?[_eventCollectionChanged])?.Invoke(this, e);

    protected virtual void OnItemInserted(CollectionChangedEventArgs<ColorEntry> e)
      => ((CollectionChangedEventHandler<ColorEntry>)_events?[_eventItemInserted])?.Invoke(this, e);

    protected virtual void OnItemRemoved(CollectionChangedEventArgs<ColorEntry> e)
      => ((CollectionChangedEventHandler<ColorEntry>)_events?[_eventItemRemoved])?.Invoke(this, e);

    protected virtual void OnItemReplaced(CollectionChangedEventArgs<ColorEntry> e)
      => ((CollectionChangedEventHandler<ColorEntry>)_events?[_eventItemReplaced])?.Invoke(this, e);

    protected virtual void OnItemsCleared(CollectionChangedEventArgs<ColorEntry> e)
      => ((CollectionChangedEventHandler<ColorEntry>)_events?[_eventItemsCleared])?.Invoke(this, e);

    protected virtual void RemoveItem(int index)
    {
      ColorEntry item;
      SmallList<ColorEntry> lookupValues;

      item = _items[index];
      string key = this.GetKeyForItem(item);

      // Must run before RemoveAt, since RemoveEventHandlers finds the entry by index.
      this.RemoveEventHandlers(index);

      if (key is not null && _nameLookup.TryGetValue(key, out lookupValues))
      {
        // A key held by a single entry is dropped from the dictionary so Contains(string) stops
        // reporting it; otherwise only this entry leaves the name's list.
        if (lookupValues.Count == 1)
        {
          _nameLookup.Remove(key);
        }
        else
        {
          lookupValues.Remove(item);
        }
      }

      _items.RemoveAt(index);

      CollectionChangedEventArgs<ColorEntry> e = new CollectionChangedEventArgs<ColorEntry>(index, item);

      this.OnItemRemoved(e);
      this.OnCollectionChanged(e);
    }

    protected virtual void SetItem(int index, ColorEntry item)
    {
      ColorEntry previous;
      SmallList<ColorEntry> lookupValues;

      previous = _items[index];
      string previousKey = this.GetKeyForItem(previous);

      // Swapping subscriptions here leaves the outgoing entry unwatched and the incoming one
      // watched before the list slot changes.
      this.RemoveEventHandlers(index);
      this.AddEventHandlers(item);

      if (previousKey is not null && _nameLookup.TryGetValue(previousKey, out lookupValues))
      {
        if (lookupValues.Count == 1)
        {
          _nameLookup.Remove(previousKey);
        }
        else
        {
          lookupValues.Remove(previous);
        }
      }

      _items[index] = item;
      this.UpdateKey(item);

      // The arguments carry only the new item, so handlers cannot get the replaced one from them.
      CollectionChangedEventArgs<ColorEntry> e = new CollectionChangedEventArgs<ColorEntry>(index, item);

      this.OnItemReplaced(e);
      this.OnCollectionChanged(e);
    }

    private void RebuildNameLookup()
    {
      _nameLookup.Clear();

      foreach (ColorEntry item in _items)
      {
        this.UpdateKey(item);
      }
    }

    private void UpdateKey(ColorEntry item)
    {
      string key;

      // Entries with a null name are stored in _items but never indexed, so they cannot be found
      // by name. The first entry with a given name creates that name's list.
      key = GetKeyForItem(item);

      if (key is not null)
      {
        if (!_nameLookup.TryGetValue(key, out SmallList<ColorEntry> values))
        {
          values = new SmallList<ColorEntry>();
          _nameLookup.Add(key, values);
        }

        values.Add(item);
      }
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Created on first access; only the events' add accessors reach it.
    /// </summary>
    protected EventHandlerList Events => _events ??= new EventHandlerList();

    #endregion

    #region Event Handlers

    private void AddEventHandlers(INotifyPropertyChanged item)
    {
      item.PropertyChanged += this.ChildPropertyChangedHandler;
    }

    /// <summary>
    /// Re-raises a child's property change as CollectionChanged with the entry's position. IndexOf
    /// gives the first position, so an entry held twice reports the first, and a sender that is not
    /// a ColorEntry yields -1.
    /// </summary>
    private void ChildPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
    {
      ColorEntry entry;

      entry = sender as ColorEntry;

      this.OnCollectionChanged(new ColorEntryCollectionChangedEventArgs(this.IndexOf(entry), entry));
    }

    /// <summary>
    /// Unsubscribes the entry currently at index, so callers must run it before that entry is
    /// removed or replaced in _items.
    /// </summary>
    private void RemoveEventHandlers(int index)
    {
      ((INotifyPropertyChanged)this[index]).PropertyChanged -= this.ChildPropertyChangedHandler;
    }

    #endregion

    #region Support Methods

    /// <summary>
    /// The key is the entry's Name as it stands when read; RemoveItem and SetItem read it again to
    /// find the list to update.
    /// </summary>
    private string GetKeyForItem(ColorEntry item)
      => item.Name;

    #endregion

    #region Implementation of IEnumerable

    /// <summary>
    /// Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>
    /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
    /// </returns>
    IEnumerator IEnumerable.GetEnumerator()
      => this.GetEnumerator();

    #endregion
  }
}
