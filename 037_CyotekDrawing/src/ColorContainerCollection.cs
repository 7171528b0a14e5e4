/*
 * Keeps an ordered list of ColorContainer items together with a case-insensitive index from each
 * item's Name to every item that carries that name, so colours can be reached by position or by
 * name. Adding, inserting, removing, replacing and clearing all funnel into the protected virtual
 * InsertItem, RemoveItem, SetItem and ClearItems. Each of those changes the list and then raises
 * its specific event followed by CollectionChanged. InsertItem, RemoveItem and ClearItems also
 * update the name index. Sorting reorders the list and then rebuilds the name index from scratch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Cyotek.Drawing
{
  public class ColorContainerCollection : IList<ColorContainer>
  {
    #region Private Member Declarations

    /// <summary>
    /// Static keys that identify each event inside the EventHandlerList; only reference identity
    /// matters, so all instances share one object per event.
    /// </summary>
    private static readonly object _eventCollectionChanged = new object();

    private static readonly object _eventItemInserted = new object();
    private static readonly object _eventItemRemoved = new object();
    private static readonly object _eventItemReplaced = new object();
    private static readonly object _eventItemsCleared = new object();

    private readonly List<ColorContainer> _items;

    /// <summary>
    /// Maps a name to the items that share it, held in a SmallList because names may repeat.
    /// Comparison is ordinal and ignores case, so "Red" and "RED" share one entry. Items with a
    /// null Name get no entry.
    /// </summary>
    private readonly IDictionary<string, SmallList<ColorContainer>> _nameLookup;

    /// <summary>
    /// Created lazily by the Events property and stays null until Events is first read.
    /// </summary>
    private EventHandlerList _events;

    #endregion

    #region Constructors

    public ColorContainerCollection()
    {
      _items = new List<ColorContainer>();
      _nameLookup = new Dictionary<string, SmallList<ColorContainer>>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Each item goes through Add, so the name index is built as they arrive and a null item throws
    /// ArgumentNullException partway through.
    /// </summary>
    public ColorContainerCollection(IEnumerable<ColorContainer> items)
      : this()
    {
      this.AddRange(items);
    }

    #endregion

    #region Publc Events

    public event CollectionChangedEventHandler<ColorContainer> CollectionChanged
    {
      add { this.Events.AddHandler(_eventCollectionChanged, value); }
      remove { this.Events.RemoveHandler(_eventCollectionChanged, value); }
    }

    public event CollectionChangedEventHandler<ColorContainer> ItemInserted
    {
      add { this.Events.AddHandler(_eventItemInserted, value); }
      remove { this.Events.RemoveHandler(_eventItemInserted, value); }
    }

    public event CollectionChangedEventHandler<ColorContainer> ItemRemoved
    {
      add { this.Events.AddHandler(_eventItemRemoved, value); }
      remove { this.Events.RemoveHandler(_eventItemRemoved, value); }
    }

    public event CollectionChangedEventHandler<ColorContainer> ItemReplaced
    {
      add { this.Events.AddHandler(_eventItemReplaced, value); }
      remove { this.Events.RemoveHandler(_eventItemReplaced, value); }
    }

    public event CollectionChangedEventHandler<ColorContainer> ItemsCleared
    {
      add { this.Events.AddHandler(_eventItemsCleared, value); }
      remove { this.Events.RemoveHandler(_eventItemsCleared, value); }
    }

    #endregion

    #region Publc Properties

    /// <summary>
    /// Returns null when no item has that name. Like TryGetValue, it throws ArgumentNullException
    /// for a null key and ArgumentException when more than one item shares the name.
    /// </summary>
    public ColorContainer this[string key]
    {
      get
      {
        ColorContainer value;

        this.TryGetValue(key, out value);

        return value;
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Creates a blank ColorContainer, appends it (raising the insert events) and returns that new
    /// instance.
    /// </summary>
    public ColorContainer Add()
    {
      ColorContainer color;

      color = new ColorContainer();
      this.Add(color);

      return color;
    }

    public void AddRange(IEnumerable<ColorContainer> items)
    {
      foreach (ColorContainer item in items)
        this.Add(item);
    }

    /// <summary>
    /// Checks the name index only, ignoring case. A name shared by several items still returns true
    /// here, whereas TryGetValue throws for it.
    /// </summary>
    public bool Contains(string key)
    {
      return _nameLookup.ContainsKey(key);
    }

    public void Sort()
    {
      // Sorts the whole list with a null comparer, which List<T>.Sort treats as the default
      // comparer for ColorContainer.
      this.Sort(0, this.Count, null);
    }

    public void Sort(Comparison<ColorContainer> comparison)
    {
      // Sorting reorders the list, so the per-name SmallLists are rebuilt afterwards to follow the
      // new order.
      _items.Sort(comparison);
      this.RebuildNameLookup();
    }

    public void Sort(IComparer<ColorContainer> comparer)
    {
      this.Sort(0, this.Count, comparer);
    }

    public void Sort(int index, int count, IComparer<ColorContainer> comparer)
    {
      _items.Sort(index, count, comparer);
      this.RebuildNameLookup();
    }

    /// <summary>
    /// Resolves a name to exactly one item. It returns false with a null value when the name is
    /// absent. When two items share the name it throws rather than picking one; for example, adding
    /// two containers both named Red makes TryGetValue("red") throw.
    /// </summary>
    public bool TryGetValue(string key, out ColorContainer value)
    {
      bool result;
      SmallList<ColorContainer> entries;

      if (key == null)
        throw new ArgumentNullException("key");

      result = _nameLookup.TryGetValue(key, out entries);

      if (result)
      {
        if (entries.Count > 1)
          throw new ArgumentException("Multiple values found for key.");

        value = entries[0];
      }
      else
        value = null;

      return result;
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// The list and the name index are both emptied before the events fire, so handlers see an
    /// empty collection. The event args carry index -1 and a null item because no single item is
    /// involved.
    /// </summary>
    protected virtual void ClearItems()
    {
      CollectionChangedEventArgs<ColorContainer> e;

      _items.Clear();
      _nameLookup.Clear();

      e = new CollectionChangedEventArgs<ColorContainer>(-1, null);
      this.OnItemsCleared(e);
      this.OnCollectionChanged(e);
    }

    /// <summary>
    /// The item is inserted into the list first and then filed under its name, so handlers see both
    /// updated. ItemInserted fires before CollectionChanged, and the other item methods keep that
    /// same order.
    /// </summary>
    protected virtual void InsertItem(int index, ColorContainer item)
    {
      CollectionChangedEventArgs<ColorContainer> e;

      _items.Insert(index, item);
      this.UpdateKey(item);

      e = new CollectionChangedEventArgs<ColorContainer>(index, item);
      this.OnItemInserted(e);
      this.OnCollectionChanged(e);
    }

    /// <summary>
    /// Looks the delegate up by its static key; the null-conditional call skips raising when nobody
    /// has subscribed.
    /// </summary>
    protected virtual void OnCollectionChanged(CollectionChangedEventArgs<ColorContainer> e)
    {
      (this.Events[_eventCollectionChanged] as CollectionChangedEventHandler<ColorContainer>)?.Invoke(this, e);
    }

    protected virtual void OnItemInserted(CollectionChangedEventArgs<ColorContainer> e)
    {
      (this.Events[_eventItemInserted] as CollectionChangedEventHandler<ColorContainer>)?.Invoke(this, e);
    }

    protected virtual void OnItemRemoved(CollectionChangedEventArgs<ColorContainer> e)
    {
      (this.Events[_eventItemRemoved] as CollectionChangedEventHandler<ColorContainer>)?.Invoke(this, e);
    }

    protected virtual void OnItemReplaced(CollectionChangedEventArgs<ColorContainer> e)
    {
      (this.Events[_eventItemReplaced] as CollectionChangedEventHandler<ColorContainer>)?.Invoke(this, e);
    }

    protected virtual void OnItemsCleared(CollectionChangedEventArgs<ColorContainer> e)
    {
      (this.Events[_eventItemsCleared] as CollectionChangedEventHandler<ColorContainer>)?.Invoke(this, e);
    }

    /// <summary>
    /// The item is fetched before RemoveAt so that its name and the event args refer to the removed
    /// item. If this item is the only member of its name entry, the whole entry is dropped.
    /// Otherwise only this item leaves the shared SmallList, so other items with the same name stay
    /// findable.
    /// </summary>
    protected virtual void RemoveItem(int index)
    {
      CollectionChangedEventArgs<ColorContainer> e;
      ColorContainer item;
      string key;
      SmallList<ColorContainer> entries;

      item = _items[index];
      key = this.GetKeyForItem(item);

      if (key != null && _nameLookup.TryGetValue(key, out entries))
      {
        if (entries.Count == 1)
          _nameLookup.Remove(key);
        else
          entries.Remove(item);
      }

      _items.RemoveAt(index);

      e = new CollectionChangedEventArgs<ColorContainer>(index, item);
      this.OnItemRemoved(e);
      this.OnCollectionChanged(e);
    }

    /// <summary>
    /// Replaces the slot in place and raises ItemReplaced then CollectionChanged; the args carry
    /// the new item, not the one it replaced.
    /// </summary>
    protected virtual void SetItem(int index, ColorContainer item)
    {
      CollectionChangedEventArgs<ColorContainer> e;

      _items[index] = item;

      e = new CollectionChangedEventArgs<ColorContainer>(index, item);
      this.OnItemReplaced(e);
      this.OnCollectionChanged(e);
    }

    /// <summary>
    /// Clears and refills the index by walking the list, so each SmallList holds same-named items
    /// in their current list order.
    /// </summary>
    private void RebuildNameLookup()
    {
      _nameLookup.Clear();

      foreach (ColorContainer item in _items)
        this.UpdateKey(item);
    }

    /// <summary>
    /// Files an item under its name and creates the SmallList on first use. Items whose name is
    /// null are left out of the index and can only be found by position.
    /// </summary>
    private void UpdateKey(ColorContainer item)
    {
      string key;

      key = this.GetKeyForItem(item);

      if (key != null)
      {
        SmallList<ColorContainer> entries;

        if (!_nameLookup.TryGetValue(key, out entries))
        {
          entries = new SmallList<ColorContainer>();
          _nameLookup.Add(key, entries);
        }

        entries.Add(item);
      }
    }

    #endregion

    #region IList Interface

    public ColorContainer this[int index]
    {
      get
      {
        return _items[index];
      }
      set
      {
        // Null is rejected, and the index must address an existing slot, so replacing can never
        // append.
        if (value == null)
          throw new ArgumentNullException("value");

        if (index < 0 || index >= this.Count)
          throw new IndexOutOfRangeException();

        this.SetItem(index, value);
      }
    }

    public void Add(ColorContainer item)
    {
      if (item == null)
        throw new ArgumentNullException("item");

      // Appending is an insert at Count, so it shares InsertItem's event and index handling.
      this.InsertItem(this.Count, item);
    }

    public void Clear()
    {
      this.ClearItems();
    }

    public bool Contains(ColorContainer item)
    {
      return _items.Contains(item);
    }

    public void CopyTo(ColorContainer[] array, int arrayIndex)
    {
      _items.CopyTo(array, arrayIndex);
    }

    public int IndexOf(ColorContainer item)
    {
      return _items.IndexOf(item);
    }

    public void Insert(int index, ColorContainer item)
    {
      if (item == null)
        throw new ArgumentNullException("item");

      // Unlike the indexer setter, this accepts index == Count, which appends.
      if (index < 0 || index > this.Count)
        throw new IndexOutOfRangeException();

      this.InsertItem(index, item);
    }

    /// <summary>
    /// Finds the item by List&lt;T&gt;.IndexOf equality and removes only its first occurrence. When
    /// the item is absent it returns false and raises no events.
    /// </summary>
    public bool Remove(ColorContainer item)
    {
      int index;

      index = this.IndexOf(item);

      if (index != -1)
        this.RemoveItem(index);

      return index != -1;
    }

    public void RemoveAt(int index)
    {
      if (index < 0 || index >= this.Count)
        throw new IndexOutOfRangeException();

      this.RemoveItem(index);
    }

    #endregion

    #region ICollection Interface

    public int Count
    {
      get
      {
        return _items.Count;
      }
    }

    public bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    #endregion

    #region IEnumerable Interface

    public IEnumerator<ColorContainer> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion

    private string GetKeyForItem(ColorContainer item)
    {
      return item.Name;
    }

    /// <summary>
    /// Creates the handler list on first read. Every subscribe, unsubscribe and raise goes through
    /// this property rather than the field.
    /// </summary>
    protected EventHandlerList Events
    {
      get
      {
        return _events ?? (_events = new EventHandlerList());
      }
    }
  }
}
