using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Cyotek.Caching;
using Cyotek.Collections;
using Cyotek.Windows.Forms;
using ListView = Cyotek.Windows.Forms.ListView;
using SortOrder = Cyotek.Collections.SortOrder;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Base class for displaying lists of custom objects.
  /// </summary>
  /// <typeparam name="T">The item type.</typeparam>
  public abstract class ListViewBase<T> : Control
    where T : class
  {
    #region Fields

    /// <summary>
    /// Display items cached by virtual (display) index, capped at 1024 entries. Any rebuild of the
    /// item map changes which item sits at each index, so the cache must be cleared whenever the
    /// map is rebuilt or reordered.
    /// </summary>
    private readonly FixedKeyCache<int, ListViewItem> _cache;

    private bool _autoScroll;

    private ContextMenuStrip _contextMenu;

    private ToolStripMenuItem _copyMenuItem;

    private string _emptyText;

    private ToolStripMenuItem _exportMenuItem;

    private ImageList _genericImageList;

    /// <summary>
    /// Maps virtual indexes to real indexes
    /// </summary>
    private List<int> _itemMap;

    private IList<T> _items;

    private ListView _listView;

    private ImageList _smallImageList;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ListViewBase{T}" /> class.
    /// </summary>
    protected ListViewBase()
    {
      // This marks the control as a container, so focus and tab handling go to the hosted list
      // view.
      this.SetStyle(ControlStyles.ContainerControl, true);

      this.CreateListView();
      // The list view is created before the cache. Nothing in the constructor requests items.
      this._cache = new FixedKeyCache<int, ListViewItem>(1024);
    }

    #endregion Constructors

    #region Events

    /// <summary>
    /// Occurs when the <see cref="AutoScroll" /> property value changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler AutoScrollChanged
    {
      add => this.Events.AddHandler(EventKeys.ObjectKeyOne, value);
      remove => this.Events.RemoveHandler(EventKeys.ObjectKeyOne, value);
    }

    /// <summary>
    /// Occurs before the context menu is displayed.
    /// </summary>
    [Category("Property Changed")]
    public event CancelEventHandler ContextMenuOpening
    {
      add => this.Events.AddHandler(EventKeys.ObjectKeyTwo, value);
      remove => this.Events.RemoveHandler(EventKeys.ObjectKeyTwo, value);
    }

    /// <summary>
    /// Occurs when the context menu has been populated.
    /// </summary>
    [Category("Action")]
    public event EventHandler ContextMenuPopulated
    {
      add => this.Events.AddHandler(EventKeys.ObjectKeyThree, value);
      remove => this.Events.RemoveHandler(EventKeys.ObjectKeyThree, value);
    }

    /// <summary>
    /// Occurs when an item is activated.
    /// </summary>
    [Category("Action")]
    public event EventHandler ItemActivate
    {
      add => this.Events.AddHandler(EventKeys.ObjectKeyFour, value);
      remove => this.Events.RemoveHandler(EventKeys.ObjectKeyFour, value);
    }

    /// <summary>
    /// Occurs when the <see cref="SelectedIndex" /> property value changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler SelectedIndexChanged
    {
      add => this.Events.AddHandler(EventKeys.ObjectKeyFive, value);
      remove => this.Events.RemoveHandler(EventKeys.ObjectKeyFive, value);
    }

    /// <summary>
    /// Occurs when the <see cref="SmallImageList" /> property value changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler SmallImageListChanged
    {
      add => this.Events.AddHandler(EventKeys.ObjectKeySix, value);
      remove => this.Events.RemoveHandler(EventKeys.ObjectKeySix, value);
    }

    #endregion Events

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating whether to automatically scroll to the last item as new items are added.
    /// </summary>
    /// <value><see langword="true" /> if to automatically scroll to the last item; otherwise, <see langword="false" />.</value>
    [Category("Behavior")]
    [DefaultValue(false)]
    public virtual bool AutoScroll
    {
      get => this._autoScroll;
      set
      {
        if (this._autoScroll != value)
        {
          this._autoScroll = value;
          this.OnAutoScrollChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the context menu for the control.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override ContextMenuStrip ContextMenuStrip
    {
      // A menu assigned from outside takes priority. The built-in menu is used only when none is
      // set.
      get => base.ContextMenuStrip == null ? this._contextMenu : base.ContextMenuStrip;
      set => base.ContextMenuStrip = value;
    }

    /// <summary>
    /// Gets or sets the text to display when there are no items.
    /// </summary>
    /// <value>The text to display when there are no items. The default is <see langword="null" />.</value>
    [Category("Appearance")]
    [DefaultValue(null)]
    public string EmptyText
    {
      get => this._emptyText;
      set
      {
        this._emptyText = value;

        // The field is stored even before the list view exists. The list view receives the value
        // when it is available.
        if (this._listView != null)
        {
          this._listView.EmptyText = value;
        }
      }
    }

    /// <summary>
    /// Gets the currently focused item.
    /// </summary>
    [Browsable(false)]
    public T FocusedItem
    {
      get
      {
        ListViewItem focused;
        T item;

        focused = this._listView.FocusedItem;
        // The focused item's Index is a display index, which GetItem maps to the real item.
        item = focused == null ? null : this.GetItem(focused.Index);

        return item;
      }
    }

    /// <summary>
    /// Gets the list view component contained within this control.
    /// </summary>
    [Browsable(false)]
    public ListView ListView => this._listView;

    /// <summary>
    /// Gets or sets the first selected item in the control.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int SelectedIndex
    {
      get => this._listView.SelectedIndex;
      set => this._listView.SelectedIndex = value;
    }

    /// <summary>
    /// Gets the indices of the selected items displayed in the control.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ListView.SelectedIndexCollection SelectedIndices => this._listView.SelectedIndices;

    /// <summary>
    /// Gets the currently selected item.
    /// </summary>
    [Browsable(false)]
    public T SelectedItem
    {
      get
      {
        T item;
        int index;

        index = this._listView.SelectedIndex;
        // -1 means nothing is selected, and null is returned.
        item = index == -1 ? default : this.GetItem(index);

        return item;
      }
    }

    /// <summary>
    /// Gets the currently selected items.
    /// </summary>
    [Browsable(false)]
    public T[] SelectedItems
    {
      get
      {
        T[] items;
        ListView.SelectedIndexCollection selected;
        int count;

        selected = this._listView.SelectedIndices;
        count = selected.Count;
        if (count > 0)
        {
          int i;

          items = new T[count];
          i = 0;

          foreach (int index in selected)
          {
            items[i++] = this.GetItem(index);
          }
        }
        else
        {
          // A shared empty array is returned so callers never receive null.
          items = Collections.EmptyArray<T>.Empty;
        }

        return items;
      }
    }

    /// <summary>
    /// Gets or sets the small image list.
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(null)]
    public ImageList SmallImageList
    {
      get => this._smallImageList;
      set
      {
        ImageList old;

        old = this._smallImageList;

        // Reassigning the same list does not raise the event or repopulate the images.
        if (old != value)
        {
          this._smallImageList = value;
          this.OnSmallImageListChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the currently selected column.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int SortColumn
    {
      get => this.ListView.SortColumn;
      set => this.ListView.SortColumn = value;
    }

    /// <summary>
    /// Gets or sets the sort order.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SortOrder SortOrder
    {
      get => (SortOrder)this.ListView.SortOrder;
      set => this.ListView.SortOrder = (System.Windows.Forms.SortOrder)value;
    }

    /// <summary>
    /// Gets the set of items to display.
    /// </summary>
    protected IList<T> Items => this._items;

    #endregion Properties

    #region Methods

    /// <summary>
    /// Adds an item to the control.
    /// </summary>
    /// <param name="entry">The item to add.</param>
    /// <returns>The index of the newly inserted item.</returns>
    public virtual int AddItem(T entry)
    {
      int index;

      // Items are created lazily so AddItem works before any Bind call.
      if (this._items == null)
      {
        this._items = new List<T>(256);
        this._itemMap = new List<int>(256);
      }

      // Duplicates are not added. The existing item's real index is returned instead.
      index = this._items.IndexOf(entry);

      // A read-only bound list cannot grow. In that case -1 is returned for a new item and nothing
      // is changed.
      if (index == -1
          && this._items.IsReadOnly == false)
      {
        this._items.Add(entry);
        // The index is looked up again after Add rather than assumed to be Count - 1, so any IList
        // implementation is supported.
        index = this._items.IndexOf(entry);

        // The new item is appended to the map without re-sorting, so it appears last until the
        // next LoadItems.
        if (this.ShouldInclude(entry))
        {
          // The map stores the real index, which matches the convention GetItem relies on.
          this._itemMap.Add(index);

          this.RefreshItems();
        }

        if (this.AutoScroll)
        {
          try
          {
            this._listView.EnsureVisible(this._items.Count - 1);
          }
          catch (ArgumentException)
          {
            // the index may not be valid for the list view
          }
        }
      }

      return index;
    }

    /// <summary>
    /// Binds the specified items to the control
    /// </summary>
    /// <param name="items">The items.</param>
    public void Bind(IEnumerable<T> items) => this.Bind(items == null ? null : new List<T>(items));

    /// <summary>
    /// Binds the specified list of items to the control.
    /// </summary>
    /// <param name="items">The list to bind.</param>
    public virtual void Bind(ICollection<T> items)
    {
      if (this.InvokeRequired)
      {
        // Binding marshals onto the UI thread because it touches the list view. Invoke blocks
        // until the call finishes.
        this.Invoke((Action<ICollection<T>>)this.Bind, items);
      }
      else
      {
        if (items != null)
        {
          // A passed IList is used directly, not copied, so later changes made by the caller are
          // visible to this control.
          this._items = items is IList<T> list ? list : new List<T>(items);
          // The map is only sized here. LoadItems fills it.
          this._itemMap = new List<int>(items.Count);
        }
        else
        {
          this._items = null;
          this._itemMap = null;
        }

        // The image list is assigned before the items load, so rows that are drawn can resolve
        // their image indexes.
        this.PopulateSmallImageList();
        this.LoadItems();
      }
    }

    /// <summary>
    /// Clears all items from the list.
    /// </summary>
    public virtual void Clear()
    {
      // Filters are cleared first so the filter bar does not hold criteria left over from the
      // previous data.
      this._listView.ClearFilters();
      this._items = null;
      this._itemMap = null;
      // Setting the size to zero stops the list view from asking for rows that no longer exist.
      this._listView.VirtualListSize = 0;
    }

    /// <summary>
    /// Ensures that the item at the specified index is visible within the control.
    /// </summary>
    /// <param name="index">The index.</param>
    public void EnsureVisible(int index) => this._listView.EnsureVisible(index);

    /// <summary>
    /// Displays a data export window allowing the user to export the displayed data
    /// </summary>
    public void Export()
    {
      using (Windows.Forms.CsvExportDialog asd = new Windows.Forms.CsvExportDialog())
      {
        ListView.ColumnHeaderCollection columns;
        string[] names;

        columns = this._listView.Columns;
        names = new string[columns.Count];

        for (int i = 0; i < names.Length; i++)
        {
          names[i] = columns[i].Text;
        }

        asd.SetColumnNames(names);

        if (asd.ShowDialog() == DialogResult.OK)
        {
          try
          {
            int[] selectedColumns;

            selectedColumns = asd.GetColumns();

            char separatorChar;

            separatorChar = asd.SeparatorChar;

            using (FileStream stream = File.Create(asd.FileName))
            {
              using (StreamWriter sw = new StreamWriter(stream, Encoding.UTF8))
              {
                if (asd.WriteHeaders)
                {
                  for (int j = 0; j < selectedColumns.Length; j++)
                  {
                    if (j > 0)
                    {
                      sw.Write(separatorChar);
                    }

                    // selectedColumns holds indexes into the list view's columns, so the header
                    // and each row's cells line up in the same order.
                    sw.Write(columns[selectedColumns[j]].Text.ToXsvString(separatorChar));
                  }

                  sw.WriteLine();
                }

                // Rows are written in display order. Only items that pass the current filters are
                // exported, and they follow the current sort.
                for (int i = 0; i < this._itemMap.Count; i++)
                {
                  // GetItem is given the display index i, so it resolves through the item map to
                  // the underlying item.
                  this.WriteItem(
                    this.GetItem(i),
                    selectedColumns,
                    value => sw.Write(value.ToXsvString(separatorChar)),
                    () => sw.Write(asd.SeparatorChar),
                    () => sw.WriteLine());
                }
              }
            }
          }
          catch (Exception ex)
          {
            MessageWindow.Show(ex, Resources.Resources.MessageBox_Title_ExportError);
          }
        }
      }
    }

    /// <summary>
    /// Retrieves the <see cref="ListViewItem" /> at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>The <see cref="ListViewItem" />.</returns>
    public ListViewItem GetDisplayItem(int index) => !this._cache.TryGetValue(index, out ListViewItem item) ? null : item;

    /// <summary>
    /// Gets the item associated with the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    public T GetItem(int index) => this._items[this._itemMap[index]];

    /// <summary>
    /// Retrieves the real list index from a list view display index.
    /// </summary>
    /// <param name="index">The index.</param>
    public int GetVirtualIndex(int index) => this._itemMap.IndexOf(index);

    /// <summary>
    /// Forces the control to invalidate the client area of the specifed item and immediately redraw itself and any child controls.
    /// </summary>
    /// <param name="index">The index.</param>
    public void InvalidateItem(int index) => this._listView.Invalidate(this._listView.GetItemRect(index));

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="Control" /> and its child controls and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">
    /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged
    /// resources.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        (this._contextMenu as IDisposable)?.Dispose();
        this._contextMenu = null;

        if (this._listView != null)
        {
          this.Controls.Remove(this._listView);
          // Handlers are detached before disposal so no callbacks reach this control after it is
          // torn down.
          this._listView.RetrieveVirtualItem -= this.ListView_RetrieveVirtualItemEventHandler;
          this._listView.ItemActivate -= this.ListView_ItemActivateEventHandler;
          this._listView.SelectedIndexChanged -= this.ListView_SelectedIndexChangedEventHandler;
          this._listView.MouseUp -= this.ListView_MouseUpEventHandler;
          this._listView.KeyDown -= this.ListView_KeyDownEventHandler;
          this._listView.SortColumnChanged -= this.ListView_SortChanged;
          this._listView.SortOrderChanged -= this.ListView_SortChanged;
          this._listView.FilterChanged -= this.ListView_FilterChanged;
          this._listView.Dispose();
          this._listView = null;
        }

        (this._copyMenuItem as IDisposable)?.Dispose();
        this._copyMenuItem = null;
        (this._exportMenuItem as IDisposable)?.Dispose();
        this._exportMenuItem = null;
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Fills the context menu with the menu items.
    /// </summary>
    /// <param name="contextMenu">The context menu.</param>
    protected virtual void FillContextMenu(ContextMenuStrip contextMenu)
    {
      ToolStripItemCollection items;

      items = contextMenu.Items;

      this._copyMenuItem = new ToolStripMenuItem(Resources.Resources.ListView_Copy, Properties.Resources.ResourceBitmap05, this.CopyMenuItemClickHandler)
      {
        Name = "_copyMenuItem"
      };
      this._exportMenuItem = new ToolStripMenuItem(Resources.Resources.ListView_Export, Properties.Resources.ResourceBitmap10, this.ExportMenuItemClickHandler)
      {
        Name = "_exportMenuItem"
      };

      items.Add(this._copyMenuItem);
      items.Add(new ToolStripSeparator());
      items.Add(this._exportMenuItem);
    }

    /// <summary>
    /// Determines if an item should be hidden.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns><c>true</c> to exclude/hide the item; otherwise, <c>false</c>.</returns>
    protected virtual bool IsExcluded(T item)
    {
      bool result;
      ListView view;
      FilterDataCollection filters;
      int count, i;
      FilterData filter;

      view = this.ListView;
      filters = view.Filters;
      result = false;

      // With no filter collection, every item is included.
      if (filters != null)
      {
        ListView.ColumnHeaderCollection columns;

        columns = view.Columns;
        count = columns.Count;

        // Filters are checked per column index. The first column whose text fails its filter hides
        // the item.
        for (i = 0; i < count; i++)
        {
          filter = filters.Find(i);

          if (filter != null
              && FilterExpression.IsMatch(this.GetColumnText(item, columns[i]), filter) == false)
          {
            result = true;
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Creates the display item for the specified item.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns>The <see cref="ListViewItem" />.</returns>
    protected abstract ListViewItem CreateDisplayItem(T item);

    /// <summary>
    /// Retrieves the text for the specified column.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="columnHeader">The column header.</param>
    /// <returns>The text.</returns>
    protected abstract string GetColumnText(T item, ColumnHeader columnHeader);

    /// <summary>
    /// Returns an appropriate <see cref="IComparer{T}" />  for sorting by the specified column and order.
    /// </summary>
    /// <param name="column">The column.</param>
    /// <param name="order">The order.</param>
    /// <returns>An <see cref="IComparer{T}" />  appropriate for the column and order specified.</returns>
    protected abstract IComparer<int> GetComparer(int column, SortOrder order);

    /// <summary>
    /// Loads the items that should be displayed in the control.
    /// </summary>
    protected void LoadItems()
    {
      if (this.InvokeRequired)
      {
        // Filter and sort events, as well as Bind, can arrive from other threads. Invoke brings
        // the work back to the UI thread.
        this.Invoke((MethodInvoker)this.LoadItems);
      }
      else
      {
        if (this._items?.Count > 0)
        {
          int j;
          int index;

          // The map is rebuilt from scratch, so items excluded by the current filters are dropped,
          // and items that match again are restored.
          this._itemMap = new List<int>(this._items.Count);

          j = 0;
          index = 0;

          // j and index always advance together, so each map entry is the item's real position in
          // _items.
          while (index < this._items.Count)
          {
            T item;

            item = this._items[index];

            if (this.ShouldInclude(item))
            {
              this._itemMap.Add(j);
            }

            j++;
            index++;
          }

          // The cache is cleared before sorting because sorting moves items to different display
          // indexes, which would otherwise show stale rows.
          this._cache.Clear();
          this.Sort();
          // Setting VirtualListSize makes the list view request rows again through
          // RetrieveVirtualItem.
          this.RefreshItems();
        }
        else
        {
          // With no items, or null items, the view shows zero rows. The map is left as is.
          this._listView.VirtualListSize = 0;
        }
      }
    }

    /// <summary>
    /// Raises the <see cref="E:AutoScrollChanged" /> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnAutoScrollChanged(EventArgs e) => (this.Events[EventKeys.ObjectKeyOne] as EventHandler)?.Invoke(this, e);

    /// <summary>
    /// Raises the <see cref="E:ContextMenuOpening" /> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnContextMenuOpening(CancelEventArgs e) => (this.Events[EventKeys.ObjectKeyTwo] as CancelEventHandler)?.Invoke(this, e);

    /// <summary>
    /// Raises the <see cref="E:ContextMenuPopulated" /> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnContextMenuPopulated(EventArgs e) => (this.Events[EventKeys.ObjectKeyThree] as EventHandler)?.Invoke(this, e);

    /// <summary>
    /// Raises the <see cref="E:ItemActivate" /> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnItemActivate(EventArgs e) => (this.Events[EventKeys.ObjectKeyFour] as EventHandler)?.Invoke(this, e);

    /// <summary>
    /// Raises the <see cref="E:SelectedIndexChanged" /> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnSelectedIndexChanged(EventArgs e) => (this.Events[EventKeys.ObjectKeyFive] as EventHandler)?.Invoke(this, e);

    /// <summary>
    /// Raises the <see cref="E:SmallImageListChanged" /> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnSmallImageListChanged(EventArgs e)
    {
      this.PopulateSmallImageList();

      (this.Events[EventKeys.ObjectKeySix] as EventHandler)?.Invoke(this, e);
    }

    /// <summary>
    /// Refreshes the items being displayed.
    /// </summary>
    protected void RefreshItems() => this._listView.VirtualListSize = this._itemMap != null ? this._itemMap.Count : 0;

    /// <summary>
    /// Determines whether a specified item should be included in the list.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns><c>true</c> to include the item; otherwise <c>false</c>.</returns>
    protected virtual bool ShouldInclude(T item) => this.IsExcluded(item) == false;

    /// <summary>
    /// Sorts the items.
    /// </summary>
    protected virtual void Sort()
    {
      int column;

      column = this._listView.SortColumn;
      // A sort column of -1, or an order of None, keeps the map in insertion order.
      if (column != -1)
      {
        SortOrder order;

        order = (SortOrder)this._listView.SortOrder;

        if (order != SortOrder.None)
        {
          this.UseWaitCursor = true;
          // The comparer compares real indexes (the map's values), not display items.
          this._itemMap.Sort(this.GetComparer(column, order));
          // The cursor is not restored if the comparer throws.
          this.UseWaitCursor = false;
        }
      }
    }

    /// <summary>
    /// Handles the Opening event of the ContextMenu control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="CancelEventArgs" /> instance containing the event data.</param>
    private void ContextMenuOpeningHandler(object sender, CancelEventArgs e)
    {
      // Copy needs a selection, and Export needs at least one visible row. The handlers read these
      // states afterwards and may cancel the opening.
      this._copyMenuItem.Enabled = this._listView.SelectedIndices.Count != 0;
      // The null check covers the state after Clear, or before any items were bound.
      this._exportMenuItem.Enabled = this._itemMap is { } && this._itemMap.Count != 0;

      this.OnContextMenuOpening(e);
    }

    /// <summary>
    /// Handles the Click event of the CopyMenuItem control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void CopyMenuItemClickHandler(object sender, EventArgs e)
    {
      try
      {
        int[] columns;
        StringBuilder sb;

        sb = new StringBuilder();
        // Copy always includes every column in column order, separated by commas, no matter what
        // the export settings are.
        columns = Enumerable.Range(0, this._listView.Columns.Count).ToArray();

        // Selected indices are display indices, so the copied rows follow the current filter and
        // sort.
        foreach (int i in this._listView.SelectedIndices)
        {
          T item;

          item = this.GetItem(i);

          this.WriteItem(
            item,
            columns,
            value => sb.Append(value.ToCsvString()),
            () => sb.Append(','),
            () => sb.AppendLine());
        }

        // Errors are reported to the user and not rethrown, so a failed copy leaves the control
        // usable.
        ClipboardHelpers.CopyText(sb.ToString());
      }
      catch (Exception ex)
      {
        MessageWindow.Show(ex, Resources.Resources.MessageBox_Title_CopyError);
      }
    }

    /// <summary>
    /// Creates the list view control.
    /// </summary>
    private void CreateListView()
    {
      this._listView = new ListView
      {
        Dock = DockStyle.Fill,
        FullRowSelect = true,
        View = View.Details,
        ShowFilterBar = true,
        VirtualMode = true,
        HideSelection = false,
        ShowItemToolTips = true,
        AutomaticFiltering = false
      };

      this.Controls.Add(this._listView);

      this._listView.MouseUp += this.ListView_MouseUpEventHandler;
      this._listView.RetrieveVirtualItem += this.ListView_RetrieveVirtualItemEventHandler;
      this._listView.KeyDown += this.ListView_KeyDownEventHandler;
      this._listView.SelectedIndexChanged += this.ListView_SelectedIndexChangedEventHandler;
      this._listView.ItemActivate += this.ListView_ItemActivateEventHandler;
      this._listView.FilterChanged += this.ListView_FilterChanged;
      this._listView.SortOrderChanged += this.ListView_SortChanged;
      this._listView.SortColumnChanged += this.ListView_SortChanged;
    }

    /// <summary>
    /// Handles the Click event of the _ExportMenuItem control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void ExportMenuItemClickHandler(object sender, EventArgs e) => this.Export();

    /// <summary>
    /// Handles the FilterChanged event of the ListView control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void ListView_FilterChanged(object sender, ListViewFilterChangedEventArgs e) => this.LoadItems();

    /// <summary>
    /// Handles the ItemActivate event of the ListView control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void ListView_ItemActivateEventHandler(object sender, EventArgs e) => this.OnItemActivate(e);

    /// <summary>
    /// Handles the KeyDown event of the ListView control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void ListView_KeyDownEventHandler(object sender, KeyEventArgs e)
    {
      if (e.KeyData.IsContextMenuHotKey())
      {
        // When opened from the keyboard, the menu is shown at the control's top-left corner.
        this.ShowContextMenu(Point.Empty);
      }
    }

    /// <summary>
    /// Handles the MouseUp event of the ListView control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
    private void ListView_MouseUpEventHandler(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        this.ShowContextMenu(e.Location);
      }
    }

    /// <summary>
    /// Handles the RetrieveVirtualItem event of the _ListView control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RetrieveVirtualItemEventArgs" /> instance containing the event data.</param>
    private void ListView_RetrieveVirtualItemEventHandler(object sender, RetrieveVirtualItemEventArgs e)
    {
      ListViewItem item;
      int itemIndex;

      itemIndex = e.ItemIndex;

      // Display items are built lazily on demand from the virtual list. After the first request,
      // the cached instance is returned until the cache is cleared.
      if (this._cache.TryGetValue(itemIndex, out item) == false)
      {
        item = this.CreateDisplayItem(this.GetItem(itemIndex));
        // The cache key is the display index, not the item. A cached entry stays valid only while
        // the item map keeps the same order.
        this._cache.Add(itemIndex, item);
      }

      e.Item = item;
    }

    /// <summary>
    /// Handles the SelectedIndexChanged event of the ListView control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void ListView_SelectedIndexChangedEventHandler(object sender, EventArgs e) => this.OnSelectedIndexChanged(e);

    /// <summary>
    /// Handles the SortChanged event of the ListView control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void ListView_SortChanged(object sender, EventArgs e) => this.LoadItems();

    /// <summary>
    /// Populates the small image list.
    /// </summary>
    private void PopulateSmallImageList()
    {
      if (this._smallImageList == null)
      {
        // no image list, use our generic 16x16
        if (this._genericImageList == null)
        {
          this._genericImageList = new ImageList
          {
            ImageSize = new Size(16, 16),
            ColorDepth = ColorDepth.Depth32Bit
          };

          ResourceHelpers.FillImageList(this._genericImageList);
        }

        // The generic list is built once and reused every time no image list is supplied.
        this._listView.SmallImageList = this._genericImageList;
      }
      else
      {
        this._listView.SmallImageList = this._smallImageList;
      }
    }

    /// <summary>
    /// Shows the context menu.
    /// </summary>
    /// <param name="location">The location.</param>
    private void ShowContextMenu(Point location)
    {
      ContextMenuStrip cm;

      // The built-in menu is created once, the first time it is needed. After that, the property
      // returns it.
      cm = this.ContextMenuStrip;
      if (cm == null)
      {
        this._contextMenu = new ContextMenuStrip();
        this._contextMenu.Opening += this.ContextMenuOpeningHandler;
        // The menu is filled before ContextMenuPopulated is raised, so handlers can add to or
        // change the default entries.
        this.FillContextMenu(this._contextMenu);

        this.OnContextMenuPopulated(EventArgs.Empty);
      }

      // The property is read again because the assignment above goes to the private field, which
      // the getter exposes while no outside menu is set.
      this.ContextMenuStrip.Show(this, location);
    }

    /// <summary>
    /// Writes an item to the export.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="columns">The columns.</param>
    /// <param name="writeText">The write text.</param>
    /// <param name="writeSeparator">The write separator.</param>
    /// <param name="writeNewLine">The write new line.</param>
    private void WriteItem(T item, int[] columns, Action<string> writeText, Action writeSeparator, Action writeNewLine)
    {
      int columnCount;
      ListView.ColumnHeaderCollection headers;

      columnCount = columns.Length;
      headers = this.ListView.Columns;

      for (int i = 0; i < columnCount; i++)
      {
        // Separators go only between cells, so no cell has a leading or trailing separator.
        if (i > 0)
        {
          writeSeparator();
        }

        // columns holds column indexes, so a subset or a different order of columns can be
        // written.
        writeText(this.GetColumnText(item, headers[columns[i]]));
      }

      writeNewLine();
    }

    #endregion Methods
  }
}
