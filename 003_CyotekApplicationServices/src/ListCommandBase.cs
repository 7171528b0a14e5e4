using System;
using System.ComponentModel;
using Cyotek.Collections;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Base class for all <see cref="IListCommand"/> implementations.
  /// </summary>
  public abstract class ListCommandBase : CommandBase, IListCommand
  {
    #region Constants

    /// <summary>
    /// Static keys set in the static constructor; they only need to be distinct objects.
    /// </summary>
    private static readonly object _eventItemAdded;

    private static readonly object _eventItemRemoved;

    private static readonly object _eventRefreshRequested;

    private static readonly object _eventSelectedIndexChanged;

    #endregion Constants

    #region Fields

    private CommandDropDownItemCollection _items;

    /// <summary>
    /// -1 means nothing is selected.
    /// </summary>
    private int _selectedIndex = -1;

    #endregion Fields

    #region Constructors

    static ListCommandBase()
    {
      _eventItemAdded = new object();
      _eventRefreshRequested = new object();
      _eventItemRemoved = new object();
      _eventSelectedIndexChanged = new object();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ListCommandBase"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    protected ListCommandBase(string name)
      : base(name)
    {
      // Goes through the setter so the collection-changed handler is attached.
      this.Items = new CommandDropDownItemCollection();
    }

    #endregion Constructors

    #region Events

    /// <summary>
    /// Occurs when an item is added.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler<ListItemEventArgs> ItemAdded
    {
      add { this.Events.AddHandler(_eventItemAdded, value); }
      remove { this.Events.RemoveHandler(_eventItemAdded, value); }
    }

    /// <summary>
    /// Occurs when an item is removed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler<ListItemEventArgs> ItemRemoved
    {
      add { this.Events.AddHandler(_eventItemRemoved, value); }
      remove { this.Events.RemoveHandler(_eventItemRemoved, value); }
    }

    /// <summary>
    /// Occurs when and update of the list is requested.
    /// </summary>
    [Category("Action")]
    public event EventHandler RefreshRequested
    {
      add { this.Events.AddHandler(_eventRefreshRequested, value); }
      remove { this.Events.RemoveHandler(_eventRefreshRequested, value); }
    }

    /// <summary>
    /// Occurs when the selected index changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler SelectedIndexChanged
    {
      add { this.Events.AddHandler(_eventSelectedIndexChanged, value); }
      remove { this.Events.RemoveHandler(_eventSelectedIndexChanged, value); }
    }

    #endregion Events

    #region Properties

    /// <summary>
    /// Gets or sets the item collection.
    /// </summary>
    public CommandDropDownItemCollection Items
    {
      get { return _items; }
      set
      {
        // Detaches from the old collection so it no longer raises ItemAdded or ItemRemoved here.
        if (_items != null)
        {
          _items.CollectionChanged -= _items_CollectionChanged;
        }

        _items = value;

        if (value != null)
        {
          value.CollectionChanged += _items_CollectionChanged;
        }
      }
    }

    /// <summary>
    /// Gets or sets the index of the selected item.
    /// </summary>
    public int SelectedIndex
    {
      get { return _selectedIndex; }
      set
      {
        // The event fires on every assignment, even when the value does not change, and nothing
        // checks the range.
        _selectedIndex = value;
        this.OnSelectedIndexChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Gets or sets the selected item.
    /// </summary>
    public CommandDropDownItem SelectedItem
    {
      // Any index other than -1 is used directly, so an index outside the list throws on read.
      get { return _selectedIndex == -1 ? null : this.Items[_selectedIndex]; }
      // IndexOf returns -1 for an item not in the list or for null, which clears the selection.
      set { this.SelectedIndex = this.Items.IndexOf(value); }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Raises the <see cref="ItemAdded"/> event.
    /// </summary>
    /// <param name="e">The <see cref="ListItemEventArgs"/> instance containing the event data.</param>
    protected virtual void OnItemAdded(ListItemEventArgs e)
    {
      EventHandler<ListItemEventArgs> handler;

      handler = (EventHandler<ListItemEventArgs>)this.Events[_eventItemAdded];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="ItemRemoved"/> event.
    /// </summary>
    /// <param name="e">The <see cref="ListItemEventArgs"/> instance containing the event data.</param>
    protected virtual void OnItemRemoved(ListItemEventArgs e)
    {
      EventHandler<ListItemEventArgs> handler;

      handler = (EventHandler<ListItemEventArgs>)this.Events[_eventItemRemoved];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="RefreshRequested"/> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected virtual void OnRefreshRequested(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_eventRefreshRequested];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="SelectedIndexChanged"/> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected virtual void OnSelectedIndexChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_eventSelectedIndexChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Only insertions and removals become events; replacements and resets raise nothing here, so
    /// listeners needing those must use RefreshRequested or watch Items directly.
    /// </summary>
    private void _items_CollectionChanged(object sender, ObservableCollectionChangedEventArgs<CommandDropDownItem> e)
    {
      switch (e.ChangeType)
      {
        case Cyotek.ChangeType.Insert:
          this.OnItemAdded(new ListItemEventArgs(e.Item, e.Index));
          break;

        case Cyotek.ChangeType.Remove:
          this.OnItemRemoved(new ListItemEventArgs(e.Item, e.Index));
          break;

        case Cyotek.ChangeType.Replace:
        case Cyotek.ChangeType.Clear:
        default:
          return;
      }
    }

    #endregion Methods
  }
}
