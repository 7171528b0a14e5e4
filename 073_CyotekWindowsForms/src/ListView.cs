/*
 * Extends the WinForms list view with header filter-bar filtering, click-to-sort columns with
 * header arrows, drag-and-drop row reordering with a painted insertion line, text for an empty
 * list, a tile-specific image list, and selection, check and group helpers. Native messages arrive
 * in WndProc, which lets the base control run first and then routes paint, redraw, notify, scroll,
 * context-menu and double-click messages to the OnWm handlers. Filter state lives in _filters,
 * which is created with the handle. Items that fail a filter are removed from Items and parked in
 * _filteredItems until they match again or the filters are cleared. Sorting goes through a lazily
 * created ListViewColumnSorter, and changing its column or order refreshes the header arrows and
 * re-sorts. Every custom event stores its handlers in the inherited Events list under a private
 * static key object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Cyotek.Win32;
using static Cyotek.Win32.NativeConstants;
using static Cyotek.Win32.NativeMethods;
using static Cyotek.Win32.NativeStructs;

namespace Cyotek.Windows.Forms
{
  public class ListView : System.Windows.Forms.ListView
  {
    #region Constants

    /// <summary>
    /// Win32 header notification codes for the filter bar; OnFilterBarArea compares
    /// NMHEADER.hdr.code against these four to tell filter button clicks, filter text changes and
    /// the start and end of filter editing apart.
    /// </summary>
    private const int HDN_BEGINFILTEREDIT = -314;

    private const int HDN_ENDFILTEREDIT = -315;

    private const int HDN_FILTERBTNCLICK = -313;

    private const int HDN_FILTERCHANGE = -312;

    /// <summary>
    /// Get and set messages for the list view's extended style, used together in OnHandleCreated to
    /// read the current style, add LVS_EX_DOUBLEBUFFER and write it back.
    /// </summary>
    private const int LVM_GETEXTENDEDLISTVIEWSTYLE = 0x1037;

    private const int LVM_SETEXTENDEDLISTVIEWSTYLE = 0x1036;

    private const int LVS_EX_DOUBLEBUFFER = 0x10000;

    /// <summary>
    /// SB_HORZ selects the horizontal scroll bar and SIF_POS asks GetScrollInfo to fill in only
    /// nPos; ProcessFilterButtonClick uses both to shift the filter menu by the horizontal scroll
    /// offset.
    /// </summary>
    private const int SB_HORZ = 0;

    private const uint SIF_POS = 4;

    /// <summary>
    /// Key objects for the inherited Events handler list. Each custom event adds and removes its
    /// handlers under its own key, and the matching On method looks the delegate up by that same
    /// key, so no two events may share a key.
    /// </summary>
    private static readonly object EventAllowRowReorderChanged = new object();

    private static readonly object EventEmptyTextChanged = new object();

    private static readonly object EventFilterButtonClick = new object();

    private static readonly object EventFilterChanged = new object();

    private static readonly object EventFilterEditEnded = new object();

    private static readonly object EventFilterEditStarted = new object();

    private static readonly object EventInsertionLineColorChanged = new object();

    private static readonly object EventItemMovedDown = new object();

    private static readonly object EventItemMovedUp = new object();

    private static readonly object EventRequestReload = new object();

    private static readonly object EventRowDrag = new object();

    private static readonly object EventRowDragging = new object();

    private static readonly object EventScroll = new object();

    private static readonly object EventSortColumnChanged = new object();

    private static readonly object EventSortOrderChanged = new object();

    private static readonly object EventTileImageListChanged = new object();

    private static readonly object EventViewChanged = new object();

    #endregion

    private bool _allowRowReorder;

    /// <summary>
    /// Created lazily by InitializeListViewItemSorter and also assigned as ListViewItemSorter;
    /// while it is null, SortColumn reads -1, SortOrder reads None and Sort does nothing.
    /// </summary>
    private ListViewColumnSorter _columnSorter;

    /// <summary>
    /// Built by CreateDefaultFilterContextMenu on the first filter button click when
    /// FilterContextMenuStrip is not set, then reused for later clicks.
    /// </summary>
    private ContextMenuStrip _defaultFilterContextMenu;

    /// <summary>
    /// True from the start of a row drag in OnItemDrag until OnDragDrop finishes; OnDragOver and
    /// OnDragDrop ignore drags while it is false, so drags started elsewhere never move rows.
    /// </summary>
    private bool _dragging;

    /// <summary>
    /// Created in OnWmContextMenu the first time the header is right-clicked, and reused after
    /// that.
    /// </summary>
    private ColumnVisibilityMenu _drawingHelper;

    private string _emptyText;

    /// <summary>
    /// Header subclass created by CreateFilterBarControl and released in OnHandleDestroyed; filter
    /// clearing, filter notifications and the header sort arrows act only while it is non-null.
    /// </summary>
    private HeaderSubclassWindow _filterBar;

    /// <summary>
    /// Column whose filter button was last clicked, set by ProcessFilterButtonClick and read by the
    /// filter menu's opening and click handlers.
    /// </summary>
    private int _filterColumn;

    /// <summary>
    /// Maps each hidden item to the group it had when FilterItems removed it, so that re-adding the
    /// item puts it back in that group.
    /// </summary>
    private IDictionary<ListViewItem, ListViewGroup> _filteredGroups;

    /// <summary>
    /// Items removed from Items because they failed a filter; FilterItems re-tests them on each
    /// pass, and RestoreFilteredItems puts them all back.
    /// </summary>
    private List<ListViewItem> _filteredItems;

    /// <summary>
    /// Assigned a new, empty collection each time the handle is created outside design time, so
    /// filters don't survive handle recreation; before that it is null.
    /// </summary>
    private FilterDataCollection _filters;

    /// <summary>
    /// Index of the item the insertion line is drawn against, or -1 for no line.
    /// </summary>
    private int _insertionIndex;

    private Color _insertionLineColor;

    private InsertionMode _insertionMode;

    /// <summary>
    /// Set while ApplyFilters runs, so that a nested call made during that pass does nothing.
    /// </summary>
    private bool _isProcessingFilter;

    /// <summary>
    /// The list assigned through the LargeImageList property; SetLargeImageList decides whether
    /// this list or _tileImageList is handed to the base control.
    /// </summary>
    private ImageList _largeImageList;

    private bool _showFilterBar;

    /// <summary>
    /// Holds the item sorter while redraw is turned off; see OnWmSetRedraw.
    /// </summary>
    private IComparer _sortCache;

    private ImageList _tileImageList;

    public ListView()
    {
      // Red matches the DefaultValue on InsertionLineColor, and -1 means no insertion line is
      // drawn until a row drag hovers over an item.
      this.DoubleBuffered = true;
      this._insertionLineColor = Color.Red;
      this._insertionIndex = -1;
    }

    [Category("Behavior")]

    [DefaultValue(false)]
    public virtual bool AllowRowReorder
    {
      get { return this._allowRowReorder; }
      set
      {
        // Only OnItemDrag reads this flag, so a change affects the next drag, not one already in
        // progress.
        if (this.AllowRowReorder != value)
        {
          this._allowRowReorder = value;

          this.OnAllowRowReorderChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Property Changed")]
    public event EventHandler AllowRowReorderChanged
    {
      add { this.Events.AddHandler(ListView.EventAllowRowReorderChanged, value); }
      remove { this.Events.RemoveHandler(ListView.EventAllowRowReorderChanged, value); }
    }

    [Browsable(false)]

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool CanMoveDown
    {
      // Both move checks look only at the first selected item. With 5 items, CanMoveDown is true
      // for index 3 and false for index 4; it is also false when nothing is selected.
      get { return this.SelectedItems.Count != 0 && this.SelectedItems[0].Index < this.Items.Count - 1; }
    }

    [Browsable(false)]

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool CanMoveUp
    {
      get { return this.SelectedItems.Count != 0 && this.SelectedItems[0].Index > 0; }
    }

    [Browsable(false)]

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ListViewColumnSorter ColumnSorter
    {
      get
      {
        // Reading this property creates the sorter and installs it as ListViewItemSorter if none
        // exists yet.
        this.InitializeListViewItemSorter();

        return this._columnSorter;
      }
    }

    [Category("Behavior")]

    [DefaultValue(false)]
    public bool DisableItemCheckOnDoubleClick { get; set; }

    [Category("Appearance")]

    [DefaultValue(null)]
    public virtual string EmptyText
    {
      get { return this._emptyText; }
      set
      {
        // string.Equals is an ordinal comparison here, so null and an empty string count as
        // different values, and switching between them still raises EmptyTextChanged.
        if (!string.Equals(this._emptyText, value))
        {
          this._emptyText = value;

          this.OnEmptyTextChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Property Changed")]
    public event EventHandler EmptyTextChanged
    {
      add { this.Events.AddHandler(ListView.EventEmptyTextChanged, value); }
      remove { this.Events.RemoveHandler(ListView.EventEmptyTextChanged, value); }
    }

    [Category("Appearance")]

    [DefaultValue(typeof(Color), "Red")]
    public virtual Color InsertionLineColor
    {
      get { return this._insertionLineColor; }
      set
      {
        if (this.InsertionLineColor != value)
        {
          this._insertionLineColor = value;

          this.OnInsertionLineColorChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Property Changed")]
    public event EventHandler InsertionLineColorChanged
    {
      add { this.Events.AddHandler(ListView.EventInsertionLineColorChanged, value); }
      remove { this.Events.RemoveHandler(ListView.EventInsertionLineColorChanged, value); }
    }

    [Browsable(false)]
    public bool IsEmpty
    {
      // Items is not used for the count in virtual mode, so emptiness comes from VirtualListSize
      // instead; PaintEmptyText uses this to decide whether to draw EmptyText.
      get { return this.VirtualMode ? this.VirtualListSize == 0 : this.Items.Count == 0; }
    }

    /// <summary>
    /// Hides the base property. The value is kept in _largeImageList, and SetLargeImageList decides
    /// what the base control actually shows, which in Tile view can be TileImageList instead.
    /// </summary>
    public new ImageList LargeImageList
    {
      get { return this._largeImageList; }
      set
      {
        this._largeImageList = value;

        this.SetLargeImageList();
      }
    }

    [Category("Data")]
    public event EventHandler RequestReload
    {
      add { this.Events.AddHandler(ListView.EventRequestReload, value); }
      remove { this.Events.RemoveHandler(ListView.EventRequestReload, value); }
    }

    [Category("Mouse")]
    public event EventHandler Scroll
    {
      add { this.Events.AddHandler(ListView.EventScroll, value); }
      remove { this.Events.RemoveHandler(ListView.EventScroll, value); }
    }

    #region Filtering

    [Category("Action")]
    public event EventHandler<ListViewFilterButtonClickEventArgs> FilterButtonClick
    {
      add { this.Events.AddHandler(ListView.EventFilterButtonClick, value); }
      remove { this.Events.RemoveHandler(ListView.EventFilterButtonClick, value); }
    }

    [Category("Action")]
    public event EventHandler<ListViewFilterChangedEventArgs> FilterChanged
    {
      add { this.Events.AddHandler(ListView.EventFilterChanged, value); }
      remove { this.Events.RemoveHandler(ListView.EventFilterChanged, value); }
    }

    [Category("Property Changed")]
    public event EventHandler FilterEditEnded
    {
      add { this.Events.AddHandler(ListView.EventFilterEditEnded, value); }
      remove { this.Events.RemoveHandler(ListView.EventFilterEditEnded, value); }
    }

    [Category("Action")]
    public event EventHandler FilterEditStarted
    {
      add { this.Events.AddHandler(ListView.EventFilterEditStarted, value); }
      remove { this.Events.RemoveHandler(ListView.EventFilterEditStarted, value); }
    }

    /// <summary>
    /// When false, ApplyFilters does nothing, so the filter bar still records filters and
    /// FilterChanged is still raised, but Items is left unfiltered.
    /// </summary>
    private bool _automaticFiltering = true;

    [Category("Behavior")]

    [DefaultValue(true)]
    public bool AutomaticFiltering
    {
      get { return this._automaticFiltering; }
      set { this._automaticFiltering = value; }
    }

    [Category("Behavior")]

    [DefaultValue(null)]
    public ContextMenuStrip FilterContextMenuStrip { get; set; }

    [Browsable(false)]
    public FilterDataCollection Filters
    {
      get { return this._filters; }
    }

    [Category("Behavior")]

    [Description("In Details mode, the header will display filter controls.")]

    [DefaultValue(false)]
    public bool ShowFilterBar
    {
      get { return this._showFilterBar; }
      set
      {
        if (this._showFilterBar != value)
        {
          this._showFilterBar = value;

          // Before the handle exists the flag is only stored; OnHandleCreated calls
          // CreateFilterBarControl later.
          if (this.IsHandleCreated)
          {
            this.CreateFilterBarControl();

            if (this._filterBar != null)
            {
              int width = this.Width;
              int height = this.Height;

              // Changing the size by one pixel and back, inside BeginUpdate/EndUpdate, runs the
              // control's resize handling twice while leaving the final size unchanged, so the
              // list lays itself out again after the header's filter row is shown or hidden.
              this.BeginUpdate();
              this.Size = new Size(width + 1, height + 1);
              this.Size = new Size(width, height);
              this.EndUpdate();
            }
          }
        }
      }
    }

    protected bool IsProcessingFilter
    {
      get { return this._isProcessingFilter; }
    }

    public virtual void ApplyFilters()
    {
      // Returns without doing anything when AutomaticFiltering is off or a filter pass is already
      // running.
      if (this._automaticFiltering && !this._isProcessingFilter)
      {
        try
        {
          this._isProcessingFilter = true;

          // BeginUpdate turns redraw off with WM_SETREDRAW, which makes OnWmSetRedraw park the
          // item sorter so that items added back during filtering aren't sorted one by one.
          // EndUpdate turns redraw back on, which restores the sorter and sorts once.
          this.BeginUpdate();

          // With any filter present, FilterItems moves items between Items and _filteredItems;
          // with none, RestoreFilteredItems returns every hidden item. Either call returns true
          // only when Items changed, and only then is Sort called, because returned items are
          // appended at the end.
          if (this._filters.Count != 0 ? this.FilterItems() : this.RestoreFilteredItems())
          {
            this.Sort();
          }
        }
        finally
        {
          // The finally block ends the update and clears the flag even if filtering or sorting
          // throws, so neither redraw nor later filter passes stay blocked.
          this.EndUpdate();

          this._isProcessingFilter = false;
        }
      }
    }

    public void ClearFilter(int column)
    {
      // Does nothing when there is no filter bar.
      if (this._filterBar != null)
      {
        FilterData filter = this._filters.Find(column);

        // A filter with empty text for this column is dropped from _filters and the list is
        // refiltered here. In every other case, including when the column has no filter, the
        // header is asked to clear the column with HDM.CLEARFILTER and _filters is not changed by
        // this method.
        if (filter != null && string.IsNullOrEmpty(filter.Filter))
        {
          this._filters.Remove(column);

          this.ApplyFilters();

          this.OnFilterChanged(new ListViewFilterChangedEventArgs(column));
        }
        else
        {
          SendMessage(this._filterBar.Handle, HDM.CLEARFILTER, new IntPtr(column), IntPtr.Zero);
        }
      }
    }

    public virtual void ClearFilters()
    {
      if (this._filterBar != null)
      {
        bool hasFilter = false;

        // Scans for any filter with non-empty text and stops at the first one found.
        for (int index = 0; index < this._filters.Count; index++)
        {
          if (!string.IsNullOrEmpty(this._filters[index].Filter))
          {
            hasFilter = true;
            break;
          }
        }

        if (hasFilter)
        {
          // A column index of -1 asks the header to clear the filters of all columns; _filters is
          // left as it is in this branch.
          SendMessage(this._filterBar.Handle, HDM.CLEARFILTER, new IntPtr(-1), IntPtr.Zero);
        }
        else
        {
          // When no filter has text, all filter entries are dropped locally, and FilterChanged is
          // raised with -1 to stand for every column.
          this._filters.Clear();

          this.ApplyFilters();

          this.OnFilterChanged(new ListViewFilterChangedEventArgs(-1));
        }
      }
    }

    protected virtual ContextMenuStrip CreateDefaultFilterContextMenu()
    {
      ToolStripMenuItem filterTypeMenuItem;
      ContextMenuStrip menu;

      // All texts and names come from StringTable. Every leaf item routes to
      // FilterMenuItemClickHandler, which tells them apart by Name, and FilterMenuOpeningHandler
      // finds items by name too, so the keys given here must match the ones looked up there.
      filterTypeMenuItem = new ToolStripMenuItem(StringTable.GetString(21821))
      {
        Name = StringTable.GetString(21699)
      };

      filterTypeMenuItem.DropDownItems.Add(new ToolStripMenuItem(StringTable.GetString(21542), null, this.FilterMenuItemClickHandler, StringTable.GetString(21547)));
      filterTypeMenuItem.DropDownItems.Add(new ToolStripSeparator());
      filterTypeMenuItem.DropDownItems.Add(new ToolStripMenuItem(StringTable.GetString(21689), null, this.FilterMenuItemClickHandler, StringTable.GetString(21575)));
      filterTypeMenuItem.DropDownItems.Add(new ToolStripMenuItem(StringTable.GetString(21613), null, this.FilterMenuItemClickHandler, StringTable.GetString(21628)));
      filterTypeMenuItem.DropDownItems.Add(new ToolStripSeparator());
      filterTypeMenuItem.DropDownItems.Add(new ToolStripMenuItem(StringTable.GetString(21590), null, this.FilterMenuItemClickHandler, StringTable.GetString(21594)));
      filterTypeMenuItem.DropDownItems.Add(new ToolStripMenuItem(StringTable.GetString(21646), null, this.FilterMenuItemClickHandler, StringTable.GetString(21651)));
      filterTypeMenuItem.DropDownItems.Add(new ToolStripSeparator());
      filterTypeMenuItem.DropDownItems.Add(new ToolStripMenuItem(StringTable.GetString(21566), null, this.FilterMenuItemClickHandler, StringTable.GetString(21566)));
      filterTypeMenuItem.DropDownItems.Add(new ToolStripMenuItem(StringTable.GetString(21668), null, this.FilterMenuItemClickHandler, StringTable.GetString(21685)));
      filterTypeMenuItem.DropDownItems.Add(new ToolStripSeparator());
      filterTypeMenuItem.DropDownItems.Add(new ToolStripMenuItem(StringTable.GetString(21522), null, this.FilterMenuItemClickHandler, StringTable.GetString(21522)));
      filterTypeMenuItem.DropDownItems.Add(new ToolStripMenuItem(StringTable.GetString(21747), null, this.FilterMenuItemClickHandler, StringTable.GetString(21637)));

      menu = new ContextMenuStrip();
      menu.Opening += this.FilterMenuOpeningHandler;
      menu.Items.Add(filterTypeMenuItem);
      menu.Items.Add(new ToolStripSeparator());
      // This item has no text of its own. Its Tag holds a format string that
      // FilterMenuOpeningHandler fills with the clicked column's header text each time the menu
      // opens.
      menu.Items.Add(new ToolStripMenuItem(string.Empty, null, this.FilterMenuItemClickHandler, StringTable.GetString(22487))
      {
        Tag = StringTable.GetString(22524)
      });
      menu.Items.Add(new ToolStripMenuItem(StringTable.GetString(22446), null, this.FilterMenuItemClickHandler, StringTable.GetString(22249)));

      return menu;
    }

    protected virtual FilterData CreateFilter(int column, string filterText)
    {
      // A new filter defaults to a case-insensitive Contains match, with its data type taken from
      // the filter bar's ColumnDataTypes at the same column index.
      return new FilterData
      {
        Index = column,
        Filter = filterText,
        FilterType = FilterType.Contains,
        DataType = this._filterBar.ColumnDataTypes[column],
        IgnoreCase = true
      };
    }

    protected virtual bool IsMatchForFilter(ListViewItem item, FilterData filter)
    {
      // Tests only the text in the filter's column; FilterExpression applies the filter type, case
      // rule and data type. Override this to match on something other than the column text.
      return FilterExpression.IsMatch(item.GetText(filter.Index), filter);
    }

    protected virtual void OnFilterButtonClick(ListViewFilterButtonClickEventArgs e)
    {
      (this.Events[ListView.EventFilterButtonClick] as EventHandler<ListViewFilterButtonClickEventArgs>)?.Invoke(this, e);
    }

    protected virtual void OnFilterChanged(ListViewFilterChangedEventArgs e)
    {
      (this.Events[ListView.EventFilterChanged] as EventHandler<ListViewFilterChangedEventArgs>)?.Invoke(this, e);
    }

    protected virtual void OnFilterEditEnded(EventArgs e)
    {
      (this.Events[ListView.EventFilterEditEnded] as EventHandler)?.Invoke(this, e);
    }

    protected virtual void OnFilterEditStarted(EventArgs e)
    {
      (this.Events[ListView.EventFilterEditStarted] as EventHandler)?.Invoke(this, e);
    }

    private void CreateFilterBarControl()
    {
      // The header subclass is created only on the first show. After that, showing or hiding just
      // flips Filtering on the existing object, and hiding does nothing if none was ever created.
      if (this._showFilterBar)
      {
        if (this._filterBar == null)
        {
          this._filterBar = new HeaderSubclassWindow(this, this._showFilterBar);
        }
        else
        {
          this._filterBar.Filtering = true;
        }
      }
      else if (this._filterBar != null)
      {
        this._filterBar.Filtering = false;
      }
    }

    private void FilterMenuItemClickHandler(object sender, EventArgs e)
    {
      ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
      // The filter for the clicked column is looked up, or created from the header's current text
      // so the menu has an object to change; creating it also adds it to _filters.
      FilterData filter = this._filters.Find(this._filterColumn) ?? this.UpdateFilterFromHeader(this._filterColumn);

      if (menuItem != null)
      {
        if (string.Equals(menuItem.Name, StringTable.GetString(22203), StringComparison.OrdinalIgnoreCase))
        {
          // Flips case sensitivity, shows the new state as the item's check mark and refilters
          // right away.
          filter.IgnoreCase = !filter.IgnoreCase;
          menuItem.Checked = filter.IgnoreCase;

          this.ApplyFilters();

          this.OnFilterChanged(new ListViewFilterChangedEventArgs(filter.Index));
        }
        else if (string.Equals(menuItem.Name, StringTable.GetString(22088), StringComparison.OrdinalIgnoreCase))
        {
          this.ClearFilters();
        }
        else if (string.Equals(menuItem.Name, StringTable.GetString(22097), StringComparison.OrdinalIgnoreCase))
        {
          this.ClearFilter(this._filterColumn);
        }
        else
        {
          // Any other name is treated as a filter type. SetFilterType ignores names it doesn't
          // know but still refilters and raises FilterChanged.
          this.SetFilterType(filter, menuItem.Name);
        }
      }
    }

    private void FilterMenuOpeningHandler(object sender, CancelEventArgs e)
    {
      ContextMenuStrip menu = (ContextMenuStrip)sender;
      FilterData filter = this._filters.Find(this._filterColumn);
      ToolStripMenuItem clearMenuItem = (ToolStripMenuItem)menu.Items[StringTable.GetString(22024)];
      ToolStripItemCollection filterTypeItems;

      // Fills the Tag format string with the clicked column's header text. The clear item is
      // enabled only when a filter object exists for that column.
      clearMenuItem.Text = string.Format(clearMenuItem.Tag.ToString(), this.Columns[this._filterColumn].Text);
      clearMenuItem.Enabled = filter != null;

      filterTypeItems = ((ToolStripMenuItem)menu.Items[StringTable.GetString(20930)]).DropDownItems;

      // Check marks are recomputed each time the menu opens, so one shared menu reflects whichever
      // column's button was clicked; each type item is checked only when it equals the filter's
      // current type.
      if (filter != null)
      {
        FilterType filterType = filter.FilterType;

        this.SetMenuItemChecked(filterTypeItems, StringTable.GetString(20854), filter.IgnoreCase);
        this.SetFilterTypeChecked(filterTypeItems, StringTable.GetString(20911), filterType, FilterType.Contains);
        this.SetFilterTypeChecked(filterTypeItems, StringTable.GetString(20881), filterType, FilterType.DoesNotContain);
        this.SetFilterTypeChecked(filterTypeItems, StringTable.GetString(20738), filterType, FilterType.Equals);
        this.SetFilterTypeChecked(filterTypeItems, StringTable.GetString(20901), filterType, FilterType.NotEqual);
        this.SetFilterTypeChecked(filterTypeItems, StringTable.GetString(20950), filterType, FilterType.BeginsWith);
        this.SetFilterTypeChecked(filterTypeItems, StringTable.GetString(20857), filterType, FilterType.EndsWith);
        this.SetFilterTypeChecked(filterTypeItems, StringTable.GetString(20926), filterType, FilterType.Empty);
        this.SetFilterTypeChecked(filterTypeItems, StringTable.GetString(20845), filterType, FilterType.NotEmpty);
      }
      else
      {
        ((ToolStripMenuItem)filterTypeItems[StringTable.GetString(20854)]).Checked = true;
      }
    }

    /// <summary>
    /// Moves items between Items and _filteredItems to match _filters, and returns true when
    /// anything moved. An item stays visible only if it matches every filter, so filters combine
    /// with AND.
    /// </summary>
    private bool FilterItems()
    {
      ListViewItemCollection items;
      List<ListViewItem> hiddenItems;
      int filterCount;
      bool result;

      result = false;
      filterCount = this._filters.Count;
      items = this.Items;
      hiddenItems = new List<ListViewItem>();

      if (this._filteredItems == null)
      {
        this._filteredItems = new List<ListViewItem>();
      }

      if (this._filteredGroups == null)
      {
        this._filteredGroups = new Dictionary<ListViewItem, ListViewGroup>();
      }

      // First pass removes visible items that fail any filter. The index-- after RemoveAt keeps
      // the loop on the same position, so the item that slid into it is still tested: with A, B, C
      // and B failing, B is removed at index 1 and C, now at index 1, is checked next.
      for (int index = 0; index < items.Count; index++)
      {
        ListViewItem item = items[index];

        for (int filterIndex = 0; filterIndex < filterCount; filterIndex++)
        {
          if (!this.IsMatchForFilter(item, this._filters[filterIndex]))
          {
            hiddenItems.Add(item);
            // The group is recorded at the moment of removal so that it can be assigned again when
            // the item comes back.
            this._filteredGroups[item] = item.Group;
            items.RemoveAt(index--);
            result = true;
            break;
          }
        }
      }

      // Second pass returns previously hidden items that now match all filters: each goes back
      // into Items with its saved group and is dropped from both the hidden list and the group
      // map. The index-- again compensates for RemoveAt.
      for (int index = 0; index < this._filteredItems.Count; index++)
      {
        ListViewItem item = this._filteredItems[index];
        bool isMatch = true;

        for (int filterIndex = 0; filterIndex < filterCount; filterIndex++)
        {
          if (!this.IsMatchForFilter(item, this._filters[filterIndex]))
          {
            isMatch = false;
            break;
          }
        }

        if (isMatch)
        {
          // Returned items are appended at the end of Items, not at their old position, which is
          // why ApplyFilters sorts after a change.
          items.Add(item);
          item.Group = this._filteredGroups[item];
          this._filteredGroups.Remove(item);
          this._filteredItems.RemoveAt(index--);
          result = true;
        }
      }

      // Items hidden in the first pass are added only now, so the second pass never re-tests items
      // it has just hidden.
      this._filteredItems.AddRange(hiddenItems);
      hiddenItems.Clear();

      return result;
    }

    private void OnFilterBarArea(NMHEADER info, ref Message m)
    {
      // At design time header notifications are ignored, so the designer never shows the filter
      // menu or filters items.
      if (!this.IsDesignTime())
      {
        switch (info.hdr.code)
        {
          case HDN_FILTERBTNCLICK:
            this.ProcessFilterButtonClick(m);
            break;
          case HDN_FILTERCHANGE:
            this.OnFilterBarFilterChange(info);
            break;
          case HDN_BEGINFILTEREDIT:
            this.OnFilterEditStarted(EventArgs.Empty);
            break;
          case HDN_ENDFILTEREDIT:
            this.OnFilterEditEnded(EventArgs.Empty);
            break;
        }
      }
    }

    private void OnFilterBarFilterChange(NMHEADER info)
    {
      // A non-negative iItem is the column whose filter text changed. A negative one is taken to
      // mean all filters were cleared, so _filters is emptied. Column text is read from the header
      // only while the filter bar is shown.
      if (info.iItem >= 0)
      {
        if (this._showFilterBar)
        {
          this.UpdateFilterFromHeader(info.iItem);
        }
      }
      else
      {
        this._filters.Clear();
      }

      // The list is refiltered and FilterChanged raised for every change, including a full clear,
      // with the same index the header reported.
      this.ApplyFilters();

      this.OnFilterChanged(new ListViewFilterChangedEventArgs(info.iItem));
    }

    private void ProcessFilterButtonClick(Message m)
    {
      NMHDFILTERBTNCLICK info = (NMHDFILTERBTNCLICK)m.GetLParam(typeof(NMHDFILTERBTNCLICK));
      ListViewFilterButtonClickEventArgs e;

      // Stored so that the menu's opening and click handlers, which receive no column of their
      // own, know which column they act on.
      this._filterColumn = info.iItem;

      e = new ListViewFilterButtonClickEventArgs(this._filterColumn, info.rc.ToRectangle());

      // Handlers may set Cancel to suppress the menu, and they receive the button rectangle for
      // showing their own UI.
      this.OnFilterButtonClick(e);

      if (!e.Cancel)
      {
        SCROLLINFO scrollInfo = new SCROLLINFO();
        Point location;

        scrollInfo.cbSize = (uint)Marshal.SizeOf(scrollInfo);
        scrollInfo.fMask = SIF_POS;

        // The horizontal scroll position is subtracted from the button's left edge before
        // converting to screen coordinates. With rc.left 300 and nPos 120, the menu opens at
        // client x 180, directly below the button's bottom edge.
        GetScrollInfo(this.Handle, SB_HORZ, ref scrollInfo);

        location = this.PointToScreen(new Point(info.rc.left - scrollInfo.nPos, info.rc.bottom));

        // A FilterContextMenuStrip set by the caller takes precedence; otherwise the default menu
        // is built on first use and then reused.
        if (this.FilterContextMenuStrip != null)
        {
          this.FilterContextMenuStrip.Show(location);
        }
        else
        {
          if (this._defaultFilterContextMenu == null)
          {
            this._defaultFilterContextMenu = this.CreateDefaultFilterContextMenu();
          }

          // Checked again because CreateDefaultFilterContextMenu is virtual and an override may
          // return null, in which case no menu is shown.
          if (this._defaultFilterContextMenu != null)
          {
            this._defaultFilterContextMenu.Show(location);
          }
        }
      }
    }

    private bool RestoreFilteredItems()
    {
      bool result;

      // Null means no filtering has happened yet, so there is nothing to restore and false is
      // returned.
      if (this._filteredItems != null)
      {
        int count = this._filteredItems.Count;

        // The result is true only if at least one item comes back, which tells ApplyFilters
        // whether a sort is needed.
        result = count != 0;

        for (int index = 0; index < count; index++)
        {
          ListViewItem item = this._filteredItems[index];

          this.Items.Add(item);
          item.Group = this._filteredGroups[item];
        }

        // Both collections are emptied so that a later FilterItems call starts with nothing
        // hidden.
        this._filteredGroups.Clear();
        this._filteredItems.Clear();
      }
      else
      {
        result = false;
      }

      return result;
    }

    private void SetFilterType(FilterData filter, string name)
    {
      // Does nothing for a null filter. Otherwise the type is chosen by comparing the menu item
      // name with StringTable keys, ignoring case.
      if (filter != null)
      {
        if (string.Equals(name, StringTable.GetString(20745), StringComparison.OrdinalIgnoreCase))
        {
          filter.FilterType = FilterType.Contains;
        }
        else if (string.Equals(name, StringTable.GetString(20763), StringComparison.OrdinalIgnoreCase))
        {
          filter.FilterType = FilterType.DoesNotContain;
        }
        else if (string.Equals(name, StringTable.GetString(20783), StringComparison.OrdinalIgnoreCase))
        {
          filter.FilterType = FilterType.Equals;
        }
        else if (string.Equals(name, StringTable.GetString(20790), StringComparison.OrdinalIgnoreCase))
        {
          filter.FilterType = FilterType.NotEqual;
        }
        else if (string.Equals(name, StringTable.GetString(20485), StringComparison.OrdinalIgnoreCase))
        {
          filter.FilterType = FilterType.BeginsWith;
        }
        else if (string.Equals(name, StringTable.GetString(20524), StringComparison.OrdinalIgnoreCase))
        {
          filter.FilterType = FilterType.EndsWith;
        }
        else if (string.Equals(name, StringTable.GetString(21446), StringComparison.OrdinalIgnoreCase))
        {
          filter.FilterType = FilterType.Empty;
        }
        else if (string.Equals(name, StringTable.GetString(21452), StringComparison.OrdinalIgnoreCase))
        {
          filter.FilterType = FilterType.NotEmpty;
        }

        // Refilters and raises FilterChanged even when the name matched no type and the filter is
        // unchanged.
        this.ApplyFilters();

        this.OnFilterChanged(new ListViewFilterChangedEventArgs(filter.Index));
      }
    }

    private void SetFilterTypeChecked(ToolStripItemCollection items, string key, FilterType currentType, FilterType filterType)
    {
      ((ToolStripMenuItem)items[key]).Checked = currentType == filterType;
    }

    private void SetMenuItemChecked(ToolStripItemCollection items, string key, bool value)
    {
      ((ToolStripMenuItem)items[key]).Checked = value;
    }

    private FilterData UpdateFilterFromHeader(int column)
    {
      // Reuses the column's existing filter and replaces only its text; otherwise a filter with
      // CreateFilter's defaults is created and added. Without a filter bar the text is null.
      FilterData filter = this._filters.Find(column);
      string filterText = this._filterBar != null ? this._filterBar.FilterTexts[column] : null;

      if (filter != null)
      {
        filter.Filter = filterText;
      }
      else
      {
        filter = this.CreateFilter(column, filterText);

        this._filters.Add(filter);
      }

      return filter;
    }

    #endregion

    #region Move item

    [Category("Action")]
    public event EventHandler<ItemCheckedEventArgs> ItemMovedDown
    {
      add { this.Events.AddHandler(ListView.EventItemMovedDown, value); }
      remove { this.Events.RemoveHandler(ListView.EventItemMovedDown, value); }
    }

    [Category("Action")]
    public event EventHandler<ItemCheckedEventArgs> ItemMovedUp
    {
      add { this.Events.AddHandler(ListView.EventItemMovedUp, value); }
      remove { this.Events.RemoveHandler(ListView.EventItemMovedUp, value); }
    }

    #endregion

    #region Row Drag/Drop

    [Category("Drag Drop")]
    public event EventHandler<ListViewItemDragEventArgs> RowDrag
    {
      add { this.Events.AddHandler(ListView.EventRowDrag, value); }
      remove { this.Events.RemoveHandler(ListView.EventRowDrag, value); }
    }

    [Category("Drag Drop")]
    public event EventHandler<CancelListViewItemDragEventArgs> RowDragging
    {
      add { this.Events.AddHandler(ListView.EventRowDragging, value); }
      remove { this.Events.RemoveHandler(ListView.EventRowDragging, value); }
    }

    protected bool IsRowDragInProgress
    {
      get { return this._dragging; }
    }

    protected override void OnDragDrop(DragEventArgs drgevent)
    {
      if (this._dragging)
      {
        try
        {
          // The drop uses the insertion index left by OnDragOver, not the drop point; -1 means the
          // pointer was not over an item, so nothing moves.
          ListViewItem itemAt = this.InsertionIndex == -1 ? null : this.Items[this.InsertionIndex];

          if (itemAt != null)
          {
            // The dragged item comes from the drag data that OnItemDrag passed to DoDragDrop.
            ListViewItem draggedItem = (ListViewItem)drgevent.Data.GetData(typeof(ListViewItem));
            int insertIndex = itemAt.Index;

            // Removing the dragged item first shifts every later item up by one, so a target after
            // it is pulled back one place. Dragged at 1 with target 4 gives 3 for Before and 4 for
            // After; dragged at 5 with target 2 and After gives 3.
            if (draggedItem.Index < insertIndex)
            {
              insertIndex--;
            }

            // The After adjustment is skipped when the dragged item is the last item.
            if (this.InsertionMode == InsertionMode.After && draggedItem.Index < this.Items.Count - 1)
            {
              insertIndex++;
            }

            // Nothing moves and RowDrag is not raised when the computed position equals the item's
            // current index.
            if (insertIndex != draggedItem.Index)
            {
              Point point = this.PointToClient(new Point(drgevent.X, drgevent.Y));

              ListViewItemDragEventArgs e = new ListViewItemDragEventArgs(draggedItem, itemAt, insertIndex, this.InsertionMode, point.X, point.Y);

              this.OnRowDrag(e);

              // RowDrag handlers can cancel the move; otherwise the item is removed, inserted at
              // the new index and made the only selected item.
              if (!e.Cancel)
              {
                this.Items.Remove(draggedItem);
                this.Items.Insert(insertIndex, draggedItem);
                this.SelectedItem = draggedItem;
              }
            }
          }
        }
        finally
        {
          // The drag state and the insertion line are reset whatever happens above, and the base
          // handler always runs afterwards.
          this._dragging = false;
          this.InsertionIndex = -1;
        }
      }

      base.OnDragDrop(drgevent);
    }

    protected override void OnDragLeave(EventArgs e)
    {
      // Clearing the index hides the insertion line when the pointer leaves during a drag. The
      // setter already invalidates on a change; this extra Invalidate repaints even when the index
      // was already -1.
      this.InsertionIndex = -1;

      this.Invalidate();

      base.OnDragLeave(e);
    }

    protected override void OnDragOver(DragEventArgs drgevent)
    {
      if (this._dragging)
      {
        Point pt = this.PointToClient(new Point(drgevent.X, drgevent.Y));
        int insertIndex;
        InsertionMode insertMode;
        // Hit-testing at x 0 uses the first column, and clamping y to one pixel above the last
        // item's bottom makes a pointer below the last row hit the last item. Items is not empty
        // here because OnItemDrag starts a drag only with more than one item.
        ListViewItem hitItem = this.GetItemAt(0, Math.Min(pt.Y, this.Items[this.Items.Count - 1].GetBounds(ItemBoundsPortion.Entire).Bottom - 1));

        if (hitItem != null)
        {
          Rectangle bounds = hitItem.GetBounds(ItemBoundsPortion.Entire);

          insertIndex = hitItem.Index;
          // The upper half of a row means Before and the lower half means After. A row with Top 40
          // and Height 20 splits at 50, so y 45 gives Before and y 55 gives After.
          insertMode = pt.Y < bounds.Top + (bounds.Height / 2) ? InsertionMode.Before : InsertionMode.After;
          drgevent.Effect = DragDropEffects.Move;
        }
        else
        {
          // Away from any item the drop is refused and the line removed, but the last insertion
          // mode is kept.
          insertIndex = -1;
          insertMode = this.InsertionMode;
          drgevent.Effect = DragDropEffects.None;
        }

        // State is updated and the control repainted only on a change, so a steady drag doesn't
        // repaint on every mouse move.
        if (this.InsertionIndex != insertIndex || insertMode != this.InsertionMode)
        {
          this.InsertionMode = insertMode;
          this.InsertionIndex = insertIndex;

          this.Invalidate();
        }
      }

      base.OnDragOver(drgevent);
    }

    protected override void OnItemDrag(ItemDragEventArgs e)
    {
      // Row dragging starts only when it is enabled, outside virtual mode and with at least two
      // items; RowDragging lets handlers veto the drag of a particular item.
      if (this.AllowRowReorder && !this.VirtualMode && this.Items.Count > 1)
      {
        CancelListViewItemDragEventArgs args = new CancelListViewItemDragEventArgs((ListViewItem)e.Item);

        this.OnRowDragging(args);

        if (!args.Cancel)
        {
          // The flag is set before DoDragDrop runs the drag loop, because the OnDragOver and
          // OnDragDrop overrides run inside that loop and act only while it is set.
          this._dragging = true;

          _ = this.DoDragDrop(e.Item, DragDropEffects.Move);
        }
      }

      base.OnItemDrag(e);
    }

    protected virtual void OnRowDrag(ListViewItemDragEventArgs e)
    {
      (this.Events[ListView.EventRowDrag] as EventHandler<ListViewItemDragEventArgs>)?.Invoke(this, e);
    }

    protected virtual void OnRowDragging(CancelListViewItemDragEventArgs e)
    {
      (this.Events[ListView.EventRowDragging] as EventHandler<CancelListViewItemDragEventArgs>)?.Invoke(this, e);
    }

    #endregion

    #region Sorting

    [Category("Property Changed")]
    public event EventHandler SortColumnChanged
    {
      add { this.Events.AddHandler(ListView.EventSortColumnChanged, value); }
      remove { this.Events.RemoveHandler(ListView.EventSortColumnChanged, value); }
    }

    [Category("Property Changed")]
    public event EventHandler SortOrderChanged
    {
      add { this.Events.AddHandler(ListView.EventSortOrderChanged, value); }
      remove { this.Events.RemoveHandler(ListView.EventSortOrderChanged, value); }
    }

    #endregion

    #region  Custom Large Icon Support

    [Category("Behavior")]

    [DefaultValue(null)]
    public virtual ImageList TileImageList
    {
      get { return this._tileImageList; }
      set
      {
        ImageList oldValue = this.TileImageList;
        ImageList newValue = value;

        if (oldValue != newValue)
        {
          this._tileImageList = value;

          this.OnTileImageListChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Property Changed")]
    public event EventHandler TileImageListChanged
    {
      add { this.Events.AddHandler(ListView.EventTileImageListChanged, value); }
      remove { this.Events.RemoveHandler(ListView.EventTileImageListChanged, value); }
    }

    #endregion

    #region View

    [DefaultValue(View.LargeIcon)]
    public virtual new View View
    {
      get { return base.View; }
      set
      {
        // Setting View through this property raises ViewChanged only on a real change, and
        // OnViewChanged then picks the base large image list for the new view.
        View oldValue = this.View;
        View newValue = value;

        if (oldValue != newValue)
        {
          base.View = value;

          this.OnViewChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Property Changed")]
    public event EventHandler ViewChanged
    {
      add { this.Events.AddHandler(ListView.EventViewChanged, value); }
      remove { this.Events.RemoveHandler(ListView.EventViewChanged, value); }
    }

    #endregion

    protected int InsertionIndex
    {
      get { return this._insertionIndex; }
      set
      {
        // Invalidating on each change is what makes the insertion line appear, move or vanish,
        // since OnWmPaint draws it from this index.
        int oldValue = this._insertionIndex;
        int newValue = value;

        if (oldValue != newValue)
        {
          this._insertionIndex = value;

          this.Invalidate();
        }
      }
    }

    /// <summary>
    /// Before or After relative to the item at InsertionIndex; set in OnDragOver together with the
    /// index, and read when painting and when dropping.
    /// </summary>
    protected InsertionMode InsertionMode
    {
      get { return this._insertionMode; }
      set { this._insertionMode = value; }
    }

    public virtual void AssignGroup(ListViewItem item, string groupName)
    {
      // Groups are looked up by Name, ignoring case. If none is found, a group is created with
      // groupName as both its key and its header text.
      ListViewGroup group = this.GetGroup(groupName) ?? this.Groups.Add(groupName, groupName);

      item.Group = group;
    }

    public void CheckAll()
    {
      foreach (ListViewItem item in this.Items)
      {
        item.Checked = true;
      }
    }

    public void CheckNone()
    {
      foreach (ListViewItem item in this.Items)
      {
        item.Checked = false;
      }
    }

    public ListViewItem FindItemWithTag(object tag)
    {
      ListViewItem result = null;

      foreach (ListViewItem item in this.Items)
      {
        // == on object compares references, so a boxed value type matches only the same boxed
        // instance. The first match is returned, or null if there is none.
        if (item.Tag == tag)
        {
          result = item;
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Returns each checked item's Name, in CheckedItems order.
    /// </summary>
    public string[] GetCheckedKeys()
    {
      List<string> keys = new List<string>();

      foreach (ListViewItem item in this.CheckedItems)
      {
        keys.Add(item.Name);
      }

      return keys.ToArray();
    }

    public virtual ListViewGroup GetGroup(string groupName)
    {
      ListViewGroup result = null;

      foreach (ListViewGroup group in this.Groups)
      {
        // The first group whose Name matches ordinally, ignoring case, wins; null if there is
        // none.
        if (string.Equals(group.Name, groupName, StringComparison.OrdinalIgnoreCase))
        {
          result = group;
          break;
        }
      }

      return result;
    }

    public ListViewItem GetItem(int index)
    {
      ListViewItem result;

      // In virtual mode the item is fetched through OnRetrieveVirtualItem, so the
      // RetrieveVirtualItem handlers run and the result is whatever they put in e.Item, which may
      // be null. Otherwise Items is indexed directly.
      if (this.VirtualMode)
      {
        RetrieveVirtualItemEventArgs e = new RetrieveVirtualItemEventArgs(index);

        this.OnRetrieveVirtualItem(e);

        result = e.Item;
      }
      else
      {
        result = this.Items[index];
      }

      return result;
    }

    public ListViewItem GetNewItem()
    {
      ListViewItem item = new ListViewItem();

      // Adds one empty subitem per column, so every column's subitem can be indexed before values
      // are filled in.
      for (int index = 0; index < this.Columns.Count; index++)
      {
        item.SubItems.Add(string.Empty);
      }

      return item;
    }

    public string[] GetSelectedKeys()
    {
      List<string> keys = new List<string>();

      foreach (ListViewItem item in this.SelectedItems)
      {
        keys.Add(item.Name);
      }

      return keys.ToArray();
    }

    public virtual bool HasGroup(string groupName)
    {
      return this.GetGroup(groupName) != null;
    }

    public void InvertChecked()
    {
      foreach (ListViewItem item in this.Items)
      {
        item.Checked = !item.Checked;
      }
    }

    public void InvertSelection()
    {
      // The selected indices are copied first because setting Selected below changes
      // SelectedIndices. With 4 items and only item 1 selected, items 0, 2 and 3 end up selected.
      List<int> indicies = new List<int>();

      this.BeginUpdate();

      foreach (int index in this.SelectedIndices)
      {
        indicies.Add(index);
      }

      for (int index = 0; index < this.Items.Count; index++)
      {
        this.Items[index].Selected = !indicies.Contains(index);
      }

      this.EndUpdate();
    }

    public void MoveDown(ListViewItem itemToMove)
    {
      if (itemToMove == null)
      {
        throw new ArgumentNullException(nameof(itemToMove));
      }

      // The item is removed and reinserted one place lower, then ItemMovedDown is raised; nothing
      // happens when it is already last.
      int index = this.Items.IndexOf(itemToMove);

      if (index < this.Items.Count - 1)
      {
        itemToMove.Remove();
        this.Items.Insert(index + 1, itemToMove);

        this.OnItemMovedDown(new ItemCheckedEventArgs(itemToMove));
      }
    }

    public void MoveUp(ListViewItem itemToMove)
    {
      if (itemToMove == null)
      {
        throw new ArgumentNullException(nameof(itemToMove));
      }

      // Mirror of MoveDown: the item moves one place higher and ItemMovedUp is raised; nothing
      // happens at index 0.
      int index = this.Items.IndexOf(itemToMove);

      if (index > 0)
      {
        itemToMove.Remove();
        this.Items.Insert(index - 1, itemToMove);

        this.OnItemMovedUp(new ItemCheckedEventArgs(itemToMove));
      }
    }

    public void RemoveGroup(string name)
    {
      // Removes the group found by case-insensitive name; an unknown name is ignored.
      ListViewGroup group = this.GetGroup(name);

      if (group != null)
      {
        this.Groups.Remove(group);
      }
    }

    public void SelectAll()
    {
      // BeginUpdate and EndUpdate around the loop make the control redraw once rather than once
      // per item.
      this.BeginUpdate();

      foreach (ListViewItem item in this.Items)
      {
        item.Selected = true;
      }

      this.EndUpdate();
    }

    public void SelectNone()
    {
      this.BeginUpdate();

      foreach (ListViewItem item in this.Items)
      {
        item.Selected = false;
      }

      this.EndUpdate();
    }

    [Browsable(false)]

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int SelectedIndex
    {
      get
      {
        ListView.SelectedIndexCollection indices = this.SelectedIndices;

        // Returns the first selected index, or -1 when nothing is selected.
        return indices.Count == 0 ? -1 : indices[0];
      }
      set
      {
        ListView.SelectedIndexCollection indices = this.SelectedIndices;

        // Clearing first makes value the only selected index.
        indices.Clear();

        indices.Add(value);
      }
    }

    [Browsable(false)]

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ListViewItem SelectedItem
    {
      get { return this.SelectedItems.Count == 0 ? null : this.SelectedItems[0]; }
      set
      {
        ListView.SelectedListViewItemCollection selectedItems = this.SelectedItems;

        // Clearing first makes value the only selected item; null just clears the selection.
        selectedItems.Clear();

        if (value != null)
        {
          value.Selected = true;
        }
      }
    }

    [Browsable(false)]

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int SortColumn
    {
      get
      {
        int result;

        // Reading returns -1 without creating a sorter. The setter always creates one and raises
        // SortColumnChanged only when the value differs, which updates the header arrows and
        // sorts.
        if (this._columnSorter == null)
        {
          result = -1;
        }
        else
        {
          this.InitializeListViewItemSorter();

          result = this._columnSorter.SortColumn;
        }

        return result;
      }
      set
      {
        this.InitializeListViewItemSorter();

        if (this._columnSorter.SortColumn != value)
        {
          this._columnSorter.SortColumn = value;

          this.OnSortColumnChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SortOrder SortOrder
    {
      get
      {
        SortOrder result;

        if (this._columnSorter == null)
        {
          // Reading returns None without creating a sorter. The setter, like SortColumn's, creates
          // one if needed and raises SortOrderChanged only on a real change.
          result = SortOrder.None;
        }
        else
        {
          this.InitializeListViewItemSorter();

          result = this._columnSorter.SortOrder;
        }

        return result;
      }
      set
      {
        this.InitializeListViewItemSorter();

        if (this._columnSorter.SortOrder != value)
        {
          this._columnSorter.SortOrder = value;

          this.OnSortOrderChanged(EventArgs.Empty);
        }
      }
    }

    public new void Sort()
    {
      // Hides the base Sort. Sorting runs only with a sorter, an order other than None and a
      // column other than -1, and never in virtual mode.
      if (this._columnSorter != null && this._columnSorter.SortOrder != SortOrder.None && this._columnSorter.SortColumn != -1)
      {
        if (!this.VirtualMode)
        {
          base.Sort();
        }
      }
    }

    #region Initialization

    protected virtual void InitializeListViewItemSorter()
    {
      if (this._columnSorter == null)
      {
        // The sorter is assigned to ListViewItemSorter as well as kept in the field, so base
        // sorting uses it.
        this._columnSorter = new ListViewColumnSorter();
        this.ListViewItemSorter = this._columnSorter;
      }
    }

    #endregion

    #region # Virtual Methods #

    protected virtual void OnAllowRowReorderChanged(EventArgs e)
    {
      (this.Events[ListView.EventAllowRowReorderChanged] as EventHandler)?.Invoke(this, e);
    }

    /// <summary>
    /// Clicking a different column sorts it Ascending. Repeated clicks on the same column go from
    /// None to Ascending, then Descending, then None. Going back to None also sets the sort column
    /// to -1 and raises RequestReload, passing the click arguments.
    /// </summary>
    protected override void OnColumnClick(ColumnClickEventArgs e)
    {
      base.OnColumnClick(e);

      if (!this.IsDesignTime())
      {
        this.InitializeListViewItemSorter();

        if (e.Column != this._columnSorter.SortColumn)
        {
          // The SortColumn setter already updates the arrows and sorts, and the SortOrder setter
          // does so again if the order changed, so one click can sort twice.
          this.SortColumn = e.Column;

          this.SortOrder = SortOrder.Ascending;
        }
        else
        {
          switch (this._columnSorter.SortOrder)
          {
            case SortOrder.None:
              this.SortOrder = SortOrder.Ascending;
              break;
            case SortOrder.Ascending:
              this.SortOrder = SortOrder.Descending;
              break;
            case SortOrder.Descending:
              this.SortOrder = SortOrder.None;
              this.SortColumn = -1;

              this.OnRequestReload(e);
              break;
          }
        }
      }
    }

    protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
    {
      base.OnColumnWidthChanged(e);

      // Owner-drawn lists are repainted in full after a column resize.
      if (this.OwnerDraw)
      {
        this.Invalidate();
      }
    }

    protected virtual void OnEmptyTextChanged(EventArgs e)
    {
      this.Invalidate();

      (this.Events[ListView.EventEmptyTextChanged] as EventHandler)?.Invoke(this, e);
    }

    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);

      if (!this.IsDesignTime())
      {
        if (OS.IsVistaOrGreater)
        {
          // On Vista or later, the extended style is read, LVS_EX_DOUBLEBUFFER is ORed in and the
          // result written back, so other extended styles are kept; the Explorer theme is then
          // applied to the window.
          IntPtr result = SendMessage(new HandleRef(this, this.Handle), LVM_GETEXTENDEDLISTVIEWSTYLE, IntPtr.Zero, IntPtr.Zero);
          int style = result.ToInt32();

          style |= LVS_EX_DOUBLEBUFFER;

          SendMessage(new HandleRef(this, this.Handle), LVM_SETEXTENDEDLISTVIEWSTYLE, IntPtr.Zero, new IntPtr(style));

          SetWindowTheme(this.Handle, "EXPLORER", null);
        }

        // Outside design time, the filter bar is set up, a fresh empty filter collection is made
        // and header sort arrows are reapplied if a sorter already exists, since a new native
        // header starts without them.
        this.CreateFilterBarControl();

        this._filters = new FilterDataCollection();

        if (this._columnSorter != null)
        {
          this.UpdateColumnSorting();
        }
      }
    }

    protected override void OnHandleDestroyed(EventArgs e)
    {
      // The header subclass is released and the field cleared before the base handle goes away, so
      // a later handle creation builds a new one.
      this.DestroyFilterBarControl();

      base.OnHandleDestroyed(e);
    }

    protected virtual void OnInsertionLineColorChanged(EventArgs e)
    {
      (this.Events[ListView.EventInsertionLineColorChanged] as EventHandler)?.Invoke(this, e);
    }

    protected virtual void OnItemMovedDown(ItemCheckedEventArgs e)
    {
      (this.Events[ListView.EventItemMovedDown] as EventHandler<ItemCheckedEventArgs>)?.Invoke(this, e);
    }

    protected virtual void OnItemMovedUp(ItemCheckedEventArgs e)
    {
      (this.Events[ListView.EventItemMovedUp] as EventHandler<ItemCheckedEventArgs>)?.Invoke(this, e);
    }

    protected virtual void OnRequestReload(EventArgs e)
    {
      (this.Events[ListView.EventRequestReload] as EventHandler)?.Invoke(this, e);
    }

    protected virtual void OnScroll(EventArgs e)
    {
      (this.Events[ListView.EventScroll] as EventHandler)?.Invoke(this, e);
    }

    protected virtual void OnSortColumnChanged(EventArgs e)
    {
      // Header arrows are refreshed before sorting, then the public event is raised.
      this.UpdateColumnSorting();
      this.Sort();

      (this.Events[ListView.EventSortColumnChanged] as EventHandler)?.Invoke(this, e);
    }

    protected virtual void OnSortOrderChanged(EventArgs e)
    {
      this.UpdateColumnSorting();
      this.Sort();

      (this.Events[ListView.EventSortOrderChanged] as EventHandler)?.Invoke(this, e);
    }

    protected virtual void OnTileImageListChanged(EventArgs e)
    {
      (this.Events[ListView.EventTileImageListChanged] as EventHandler)?.Invoke(this, e);
    }

    protected virtual void OnViewChanged(EventArgs e)
    {
      // Picks base.LargeImageList for the new view before notifying listeners.
      this.SetLargeImageList();

      (this.Events[ListView.EventViewChanged] as EventHandler)?.Invoke(this, e);
    }

    #endregion

    #region # Overrides #

    #region OnWmXxxx

    protected virtual void OnWmLButtonDblClick(ref Message m)
    {
      int x;
      int y;

      // Acts only when DisableItemCheckOnDoubleClick is set. In that case WndProc has not passed
      // the message to the base control, so the native double-click handling does not run, and
      // this method raises DoubleClick, MouseDoubleClick and, over an item, ItemActivate itself.
      if (this.DisableItemCheckOnDoubleClick)
      {
        // The low and high words of lParam are the click's client x and y; an lParam of 0x00280064
        // gives x 100 and y 40.
        x = Win32Interop.LoWord(m.LParam);
        y = Win32Interop.HiWord(m.LParam);

        this.OnDoubleClick(EventArgs.Empty);

        this.OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, x, y, 0));

        if (this.HitTest(x, y).Item != null)
        {
          this.OnItemActivate(EventArgs.Empty);
        }
      }
    }

    protected virtual void OnWmNotify(ref Message m)
    {
      // Every WM_NOTIFY lParam is read as an NMHEADER, but it is acted on only when hdr.hwndFrom
      // is the filter bar's window, so notifications from other windows are ignored.
      NMHEADER info = (NMHEADER)m.GetLParam(typeof(NMHEADER));

      if (this._filterBar != null && info.hdr.hwndFrom == this._filterBar.Handle)
      {
        this.OnFilterBarArea(info, ref m);
      }
    }

    protected virtual void OnWmPaint(ref Message m)
    {
      // Runs after base.WndProc has painted, so the empty text and the insertion line are drawn on
      // top of the list's own painting.
      this.PaintEmptyText();
      this.PaintInsertionMarker();
    }

    protected virtual void OnWmScroll(ref Message m)
    {
      // Raised for both horizontal and vertical scroll messages, after the base control has
      // handled the scroll.
      this.OnScroll(EventArgs.Empty);
    }

    protected virtual void OnWmSetRedraw(ref Message m)
    {
      // A zero wParam means redraw is being turned off.
      bool enable = m.WParam != IntPtr.Zero;

      if (enable)
      {
        if (this._sortCache != null)
        {
          // When redraw comes back on, the parked sorter is restored and the items sorted once;
          // the cache is then cleared, so a second enable without a disable does nothing.
          this.ListViewItemSorter = this._sortCache;
          this.Sort();
          this._sortCache = null;
        }
      }
      else
      {
        // While redraw is off the item sorter is removed, so items added or changed during a batch
        // such as ApplyFilters aren't kept sorted one at a time.
        this._sortCache = this.ListViewItemSorter;
        this.ListViewItemSorter = null;
      }
    }

    #endregion

    protected override void WndProc(ref Message m)
    {
      int msg = m.Msg;

      // The base control sees every message except a left double-click while
      // DisableItemCheckOnDoubleClick is set. The switch below runs after base processing, so the
      // handlers see the control's updated state.
      if (msg != (int)WM.LBUTTONDBLCLK || !this.DisableItemCheckOnDoubleClick)
      {
        base.WndProc(ref m);
      }

      switch ((WM)m.Msg)
      {
        case WM.PAINT:
          this.OnWmPaint(ref m);
          break;
        case WM.SETREDRAW:
          this.OnWmSetRedraw(ref m);
          break;
        case WM.NOTIFY:
          this.OnWmNotify(ref m);
          break;
        case WM.CONTEXTMENU:
          this.OnWmContextMenu(ref m);
          break;
        case WM.HSCROLL:
        case WM.VSCROLL:
          this.OnWmScroll(ref m);
          break;
        case WM.LBUTTONDBLCLK:
          this.OnWmLButtonDblClick(ref m);
          break;
      }
    }

    #endregion

    #region Helpers

    private void DestroyFilterBarControl()
    {
      if (this._filterBar != null)
      {
        this._filterBar.ReleaseHandle();
        this._filterBar = null;
      }
    }

    private void DrawInsertionLines(int left, int y, int width)
    {
      Point[] lineEnd;
      Point[] lineStart;

      // Draws straight onto a Graphics from CreateGraphics, outside the normal paint pipeline,
      // after the base control has painted.
      using (Graphics g = this.CreateGraphics())
      {
        int right = left + width;
        // Draws a line across plus two filled arrowheads 7 pixels wide pointing inward; the half
        // height uses integer division, so 7 / 2 = 3. With left 0, width 200 and y 40, the line
        // runs from 0 to 199, the left arrow is (0,37),(7,40),(0,43) and the right one
        // (200,37),(193,40),(200,43).
        int triangleWidth = 7;

        lineStart = new[]
        {
          new Point(left, y - (triangleWidth / 2)),
          new Point(left + triangleWidth, y),
          new Point(left, y + (triangleWidth / 2))
        };

        lineEnd = new[]
        {
          new Point(right, y - (triangleWidth / 2)),
          new Point(right - triangleWidth, y),
          new Point(right, y + (triangleWidth / 2))
        };

        using (Pen pen = new Pen(this.InsertionLineColor))
        {
          g.DrawLine(pen, left, y, right - 1, y);
        }

        using (Brush brush = new SolidBrush(this.InsertionLineColor))
        {
          g.FillPolygon(brush, lineStart);
          g.FillPolygon(brush, lineEnd);
        }
      }
    }

    private void OnWmContextMenu(ref Message e)
    {
      // WM_CONTEXTMENU's wParam is the window that was clicked. The menu is shown only for the
      // header: the filter bar's window when one exists, otherwise the child with control ID 0,
      // and never for the list area itself.
      if (e.WParam != this.Handle && ((this._filterBar != null && e.WParam == this._filterBar.Handle) || (this._filterBar == null && e.WParam == GetDlgItem(this.Handle, 0))))
      {
        if (this._drawingHelper == null)
        {
          this._drawingHelper = new ColumnVisibilityMenu(this);
        }

        // The lParam holding the click position is passed through unchanged.
        this._drawingHelper.ShowFromMessage(e.LParam);
      }
    }

    private void PaintEmptyText()
    {
      try
      {
        bool isEmpty = this.IsEmpty;

        if (isEmpty && !string.IsNullOrEmpty(this._emptyText))
        {
          // With a filter bar, the text area starts below the header. A client area 300 high under
          // a 24-pixel header gives a text rectangle starting at y 24 with height 276.
          int offset = 0;

          if (this._filterBar != null)
          {
            Rectangle bounds = Win32Interop.GetWindowBounds(this._filterBar.Handle);

            if (!bounds.IsEmpty)
            {
              offset += bounds.Height;
            }
          }

          Rectangle clientRectangle = this.ClientRectangle;
          Rectangle textRectangle = new Rectangle(clientRectangle.Left, clientRectangle.Top + offset, clientRectangle.Width, clientRectangle.Height - offset);

          using (Graphics g = this.CreateGraphics())
          {
            // The text is centered both ways and wrapped at words, with an ellipsis and no &
            // mnemonic processing.
            TextRenderer.DrawText(g, this._emptyText, this.Font, textRectangle, this.ForeColor, TextFormatFlags.ExpandTabs | TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak | TextFormatFlags.WordEllipsis);
          }
        }
      }
      catch { }
    }

    private void PaintInsertionMarker()
    {
      try
      {
        // A line is drawn only for an index inside Items; -1, or an index left over after items
        // were removed, draws nothing.
        if (this._insertionIndex >= 0 && this._insertionIndex < this.Items.Count)
        {
          Rectangle bounds = this.Items[this._insertionIndex].GetBounds(ItemBoundsPortion.Entire);
          int left = 0;
          // Before draws on the row's top edge and After on its bottom edge.
          int y = this._insertionMode == InsertionMode.Before ? bounds.Top : bounds.Bottom;
          // The line starts at x 0 and is at most the client width. Bounds with Left -50 and Width
          // 400 give 450, which a 300-wide client area caps to 300.
          int width = Math.Min(bounds.Width - bounds.Left, this.ClientSize.Width);

          this.DrawInsertionLines(left, y, width);
        }
      }
      catch { }
    }

    private void SetLargeImageList()
    {
      switch (this.View)
      {
        case View.Tile:
          // In Tile view the tile list is shown when one is set, falling back to the large list;
          // every other view shows the large list.
          base.LargeImageList = this._tileImageList != null ? this.TileImageList : this.LargeImageList;
          break;
        default:
          base.LargeImageList = this.LargeImageList;
          break;
      }
    }

    /// <summary>
    /// Updates the header arrows.
    /// </summary>
    private void UpdateColumnSorting()
    {
      HDITEM hdrItem;
      int columns;
      IntPtr hdrHandle;

      // Arrows are maintained only through the filter bar's header handle, so with no filter bar,
      // no sorter, or at design time, nothing changes.
      if (this.IsDesignTime() || _filterBar == null || _columnSorter == null)
      {
        return;
      }

      hdrItem = new HDITEM();
      hdrItem.mask = HDI.FORMAT;

      // The return value of HDM.GETITEMCOUNT is the number of header items.
      hdrHandle = SendMessage(_filterBar.Handle, HDM.GETITEMCOUNT, IntPtr.Zero, IntPtr.Zero);
      columns = hdrHandle.ToInt32();

      // The post-decrement walks the columns from last to first, so a count of 3 visits 2, 1 and
      // 0. Only HDI.FORMAT is requested, so fmt is the only field read and written back.
      while (columns-- > 0)
      {
        // Retrieve the current column header format.
        SendMessage(_filterBar.Handle, HDM.GETITEM, new IntPtr(columns), ref hdrItem);

        // The sort column gets SORTUP for Ascending and SORTDOWN for Descending, with the header
        // image flag cleared. Every other column that still shows an arrow has it removed, and
        // columns without one are not rewritten.
        if (columns == _columnSorter.SortColumn && _columnSorter.SortOrder != SortOrder.None)
        {
          bool ascending;

          ascending = _columnSorter.SortOrder == SortOrder.Ascending;

          // Mask off the sort bits and add in our current 
          // sort order
          hdrItem.fmt &= ~(HDF.SORTDOWN | HDF.SORTUP | HDF.IMAGE);
          hdrItem.fmt |= ascending ? HDF.SORTUP : HDF.SORTDOWN;

          SendMessage(_filterBar.Handle, HDM.SETITEM, new IntPtr(columns), ref hdrItem);
        }
        else if ((hdrItem.fmt & (HDF.SORTDOWN | HDF.SORTUP)) != 0)
        {
          hdrItem.fmt &= ~(HDF.SORTDOWN | HDF.SORTUP | HDF.IMAGE);

          SendMessage(_filterBar.Handle, HDM.SETITEM, new IntPtr(columns), ref hdrItem);
        }
      }

      // The list is repainted once after all header items have been updated.
      this.Invalidate();
    }

    #endregion
  }
}
