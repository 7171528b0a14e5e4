/*
 * Keeps an ordered list of colour entry containers together with a case-insensitive index from
 * each container's name to every container that carries that name. All changes go through the
 * protected InsertItem, RemoveItem, SetItem and ClearItems methods, which update the list, then
 * the name index, then raise a specific event followed by CollectionChanged. Removal updates only
 * that item's name bucket, while replacement and every Sort overload rebuild the whole index from
 * the list. Names are read only when an item is indexed, so a container renamed later keeps its
 * old key until SetItem or Sort rebuilds the index. Sorting changes the order without raising any
 * event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Cyotek.Drawing
{
  public class ColorEntryContainerCollection : IList<ColorEntryContainer>
  {
    #region Events

    /// <summary>
    /// Static keys under which each event's delegates are stored in the shared EventHandlerList, so
    /// an instance needs one list instead of one delegate field per event.
    /// </summary>
    private static readonly object _eventCollectionChanged = new object();

    private static readonly object _eventItemInserted = new object();

    private static readonly object _eventItemRemoved = new object();

    private static readonly object _eventItemReplaced = new object();

    private static readonly object _eventItemsCleared = new object();

    #endregion

    public int Count
    {
      get { return this._items.Count; }
    }

    public bool IsReadOnly
    {
      get { return false; }
    }

    #region Properties

    /// <summary>
    /// Created on first use; the On methods read it too, so raising an event with no subscribers
    /// also creates the list.
    /// </summary>
    protected EventHandlerList Events
    {
      get { return this._events ?? (this._events = new EventHandlerList()); }
    }

    #endregion

    private readonly List<ColorEntryContainer> _items;

    /// <summary>
    /// Each bucket holds the items with that name in the order they were indexed; an item whose
    /// name is null is never added.
    /// </summary>
    private readonly IDictionary<string, SmallList<ColorEntryContainer>> _nameLookup;

    private EventHandlerList _events;

    #region Constructors

    public ColorEntryContainerCollection()
    {
      this._items = new List<ColorEntryContainer>();
      // OrdinalIgnoreCase puts "Red" and "RED" into the same bucket.
      this._nameLookup = new Dictionary<string, SmallList<ColorEntryContainer>>(StringComparer.OrdinalIgnoreCase);
    }

    public ColorEntryContainerCollection(IEnumerable<ColorEntryContainer> items)
      : this()
    {
      // Goes through Add, so every element raises ItemInserted and CollectionChanged, and a null
      // element throws after the earlier ones have already been added.
      this.AddRange(items);
    }

    #endregion

    public void AddRange(IEnumerable<ColorEntryContainer> items)
    {
      foreach (ColorEntryContainer color in items)
      {
        this.Add(color);
      }
    }

    #region IList<ColorEntryContainer> Members

    public ColorEntryContainer this[int index]
    {
      get { return this._items[index]; }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException(nameof(value));
        }
        // Throws IndexOutOfRangeException rather than ArgumentOutOfRangeException, the same as
        // Insert and RemoveAt.
        if (index < 0 || index >= this.Count)
        {
          throw new IndexOutOfRangeException();
        }
        this.SetItem(index, value);
      }
    }

    /// <summary>
    /// Returns null when no item has the name, but throws on a null key or when several items share
    /// the name, through TryGetValue.
    /// </summary>
    public ColorEntryContainer this[string key]
    {
      get
      {
        ColorEntryContainer result;

        this.TryGetValue(key, out result);

        return result;
      }
    }

    public void Add(ColorEntryContainer item)
    {
      if (item == null)
      {
        throw new ArgumentNullException(nameof(item));
      }
      // Appends by inserting at Count, so the insert events report the new last index.
      this.InsertItem(this.Count, item);
    }

    public void Clear()
    {
      this.ClearItems();
    }

    public bool Contains(ColorEntryContainer item)
    {
      // Matches with the list's default equality, not by name.
      return this._items.Contains(item);
    }

    public bool Contains(string key)
    {
      // True even when several items share the name, a case where TryGetValue and the string
      // indexer throw.
      return this._nameLookup.ContainsKey(key);
    }

    public void CopyTo(ColorEntryContainer[] array, int arrayIndex)
    {
      this._items.CopyTo(array, arrayIndex);
    }

    public IEnumerator<ColorEntryContainer> GetEnumerator()
    {
      return this._items.GetEnumerator();
    }

    public int IndexOf(ColorEntryContainer item)
    {
      return this._items.IndexOf(item);
    }

    public void Insert(int index, ColorEntryContainer item)
    {
      if (item == null)
      {
        throw new ArgumentNullException(nameof(item));
      }
      // An index equal to Count is allowed and appends the item.
      if (index < 0 || index > this.Count)
      {
        throw new IndexOutOfRangeException();
      }

      this.InsertItem(index, item);
    }

    public bool Remove(ColorEntryContainer item)
    {
      int index;

      // The first match by default equality is the one removed; later equal items stay.
      index = this.IndexOf(item);

      if (index != -1)
      {
        this.RemoveItem(index);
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

    /// <summary>
    /// Finds the single item with the given name, ignoring case. A null key throws before the
    /// dictionary is touched.
    /// </summary>
    public bool TryGetValue(string key, out ColorEntryContainer value)
    {
      if (key == null)
      {
        throw new ArgumentNullException(nameof(key));
      }

      SmallList<ColorEntryContainer> items;

      if (this._nameLookup.TryGetValue(key, out items))
      {
        // For example, items named "Red" and "red" share one bucket of two, so a lookup of "RED"
        // throws instead of choosing one.
        if (items.Count > 1)
        {
          throw new ArgumentException("Multiple values found for key.");
        }

        value = items[0];
        return true;
      }

      value = null;
      return false;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion

    #region Public Methods

    #region Events

    public event CollectionChangedEventHandler<ColorEntryContainer> CollectionChanged
    {
      add { this.Events.AddHandler(_eventCollectionChanged, value); }
      remove { this.Events.RemoveHandler(_eventCollectionChanged, value); }
    }

    public event CollectionChangedEventHandler<ColorEntryContainer> ItemInserted
    {
      add { this.Events.AddHandler(_eventItemInserted, value); }
      remove { this.Events.RemoveHandler(_eventItemInserted, value); }
    }

    public event CollectionChangedEventHandler<ColorEntryContainer> ItemRemoved
    {
      add { this.Events.AddHandler(_eventItemRemoved, value); }
      remove { this.Events.RemoveHandler(_eventItemRemoved, value); }
    }

    public event CollectionChangedEventHandler<ColorEntryContainer> ItemReplaced
    {
      add { this.Events.AddHandler(_eventItemReplaced, value); }
      remove { this.Events.RemoveHandler(_eventItemReplaced, value); }
    }

    public event CollectionChangedEventHandler<ColorEntryContainer> ItemsCleared
    {
      add { this.Events.AddHandler(_eventItemsCleared, value); }
      remove { this.Events.RemoveHandler(_eventItemsCleared, value); }
    }

    #endregion

    #endregion

    #region Protected Methods

    protected virtual void ClearItems()
    {
      this._items.Clear();
      this._nameLookup.Clear();

      CollectionChangedEventArgs<ColorEntryContainer> e;

      // An index of -1 and a null item mark that no single item is involved.
      e = new CollectionChangedEventArgs<ColorEntryContainer>(-1, (ColorEntryContainer)null);

      this.OnItemsCleared(e);
      this.OnCollectionChanged(e);
    }

    protected virtual void InsertItem(int index, ColorEntryContainer item)
    {
      this._items.Insert(index, item);
      // The list is updated before the index and the events, so handlers see both in their new
      // state.
      this.UpdateKey(item);

      CollectionChangedEventArgs<ColorEntryContainer> e;

      e = new CollectionChangedEventArgs<ColorEntryContainer>(index, item);

      this.OnItemInserted(e);
      this.OnCollectionChanged(e);
    }

    protected virtual void OnCollectionChanged(CollectionChangedEventArgs<ColorEntryContainer> e)
    {
      CollectionChangedEventHandler<ColorEntryContainer> handler;

      // The entry is null when nobody has subscribed, and the null-conditional call then does
      // nothing.
      handler = (CollectionChangedEventHandler<ColorEntryContainer>)this.Events[_eventCollectionChanged];

      handler?.Invoke(this, e);
    }

    protected virtual void OnItemInserted(CollectionChangedEventArgs<ColorEntryContainer> e)
    {
      CollectionChangedEventHandler<ColorEntryContainer> handler;

      handler = (CollectionChangedEventHandler<ColorEntryContainer>)this.Events[_eventItemInserted];

      handler?.Invoke(this, e);
    }

    protected virtual void OnItemRemoved(CollectionChangedEventArgs<ColorEntryContainer> e)
    {
      CollectionChangedEventHandler<ColorEntryContainer> handler;

      handler = (CollectionChangedEventHandler<ColorEntryContainer>)this.Events[_eventItemRemoved];

      handler?.Invoke(this, e);
    }

    protected virtual void OnItemReplaced(CollectionChangedEventArgs<ColorEntryContainer> e)
    {
      CollectionChangedEventHandler<ColorEntryContainer> handler;

      handler = (CollectionChangedEventHandler<ColorEntryContainer>)this.Events[_eventItemReplaced];

      handler?.Invoke(this, e);
    }

    protected virtual void OnItemsCleared(CollectionChangedEventArgs<ColorEntryContainer> e)
    {
      CollectionChangedEventHandler<ColorEntryContainer> handler;

      handler = (CollectionChangedEventHandler<ColorEntryContainer>)this.Events[_eventItemsCleared];

      handler?.Invoke(this, e);
    }

    protected virtual void RemoveItem(int index)
    {
      ColorEntryContainer color;

      color = this._items[index];

      string key;

      key = this.GetKeyForItem(color);

      // An item with a null name was never indexed, so only the list needs changing.
      if (key != null)
      {
        SmallList<ColorEntryContainer> colors;

        if (this._nameLookup.TryGetValue(key, out colors))
        {
          // Dropping the whole key when its last item goes makes Contains(string) return false
          // again.
          if (colors.Count == 1)
          {
            this._nameLookup.Remove(key);
          }
          else
          {
            colors.Remove(color);
          }
        }
      }

      // The list entry is removed after the index update. The event then reports the old index and
      // the removed item.
      this._items.RemoveAt(index);

      CollectionChangedEventArgs<ColorEntryContainer> e;

      e = new CollectionChangedEventArgs<ColorEntryContainer>(index, color);

      this.OnItemRemoved(e);
      this.OnCollectionChanged(e);
    }

    protected virtual void SetItem(int index, ColorEntryContainer item)
    {
      this._items[index] = item;
      // The replaced item's name has to leave the index and the new one's has to enter it, so the
      // whole index is rebuilt from the list. This also picks up any renames since the items were
      // added.
      this.RebuildNameLookup();

      CollectionChangedEventArgs<ColorEntryContainer> e;

      e = new CollectionChangedEventArgs<ColorEntryContainer>(index, item);

      this.OnItemReplaced(e);
      this.OnCollectionChanged(e);
    }

    #endregion

    /// <summary>
    /// A null comparer makes List.Sort use the default comparer for the element type.
    /// </summary>
    public void Sort()
    {
      this.Sort(0, this.Count, null);
    }

    public void Sort(Comparison<ColorEntryContainer> comparison)
    {
      this._items.Sort(comparison);
      // Rebuilding after the sort keeps each name bucket in the new list order.
      this.RebuildNameLookup();
    }

    public void Sort(IComparer<ColorEntryContainer> comparer)
    {
      this.Sort(0, this.Count, comparer);
    }

    public void Sort(int index, int count, IComparer<ColorEntryContainer> comparer)
    {
      this._items.Sort(index, count, comparer);
      this.RebuildNameLookup();
    }

    #region Private Methods

    private void RebuildNameLookup()
    {
      // Clearing first and then re-adding every item in list order leaves the buckets holding
      // exactly the current contents.
      this._nameLookup.Clear();

      foreach (ColorEntryContainer item in this._items)
      {
        this.UpdateKey(item);
      }
    }

    /// <summary>
    /// Adds the item to the bucket for its current name, creating the bucket on first use; an item
    /// with a null name is skipped.
    /// </summary>
    private void UpdateKey(ColorEntryContainer item)
    {
      string key;

      key = this.GetKeyForItem(item);

      if (key != null)
      {
        SmallList<ColorEntryContainer> colors;

        if (!this._nameLookup.TryGetValue(key, out colors))
        {
          colors = new SmallList<ColorEntryContainer>();
          this._nameLookup.Add(key, colors);
        }

        colors.Add(item);
      }
    }

    #endregion

    /// <summary>
    /// The only place the index key is derived, so changing this changes how both indexing and
    /// removal find items.
    /// </summary>
    private string GetKeyForItem(ColorEntryContainer item)
    {
      return item.Name;
    }
  }
}
