/*
 * Shows an observable collection of configuration items as rows of a list view and keeps the rows
 * and the collection in step in both directions. Assigning Collection hooks its change events, and
 * Reload rebuilds every row. Later collection notifications add, refresh, select or remove single
 * rows, while user edits, deletes, check-box toggles and drag reordering are written back to the
 * collection. Each row is tied to its item through the row's Name, set from the item's Id, and a
 * built-in context menu plus IActionProcessor expose the same commands. Subclasses supply item
 * creation, editing and how a row is drawn.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.Web.Crawler.Ui.Properties;
using Cyotek.Windows.Forms;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;

namespace Cyotek.Web.Crawler.Ui
{
  public abstract class CollectionListViewBase<TCollection, TItem> : Cyotek.Windows.Forms.ListView, IActionProcessor
   where TCollection : ObservableCollection<TItem>
   where TItem : ConfigurationItem, new()
  {
    #region Constructors

    protected CollectionListViewBase()
    {
      this.AllowRowReorder = true;
      this.AllowDrop = true;
    }

    #endregion Constructors

    #region Events

    [Category("Property Changed")]
    public event EventHandler CollectionChanged
    {
      add => this.Events.AddHandler(_eventCollectionChanged, value);
      remove => this.Events.RemoveHandler(_eventCollectionChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler ProjectChanged
    {
      add => this.Events.AddHandler(_eventProjectChanged, value);
      remove => this.Events.RemoveHandler(_eventProjectChanged, value);
    }

    #endregion Events

    #region Properties

    [DefaultValue(true)]
    public override bool AllowDrop
    {
      get => base.AllowDrop;
      set => base.AllowDrop = value;
    }

    [DefaultValue(true)]
    public override bool AllowRowReorder
    {
      get => base.AllowRowReorder;
      set => base.AllowRowReorder = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TCollection Collection
    {
      get => _collection;
      set
      {
        // Handlers are detached from the old collection before the new one is hooked, so a
        // replaced collection no longer updates this view; a null value leaves the view unhooked.
        if (_collection != value)
        {
          this.ClearUpEventHandlers();

          if (value != null)
          {
            value.CollectionChanged += this.CollectionChangedHandler;
            value.PropertyChanged += this.PropertyChangedHandler;
          }

          _collection = value;

          // Raising the change also runs Reload, so the rows match the new collection, or are
          // cleared when it is null.
          this.OnCollectionChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public WebCrawlerFeatureSupport FeatureSupport
    {
      get => _featureSupport;
      set => _featureSupport = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public WebCrawlerProject Project
    {
      get => _project;
      set
      {
        if (_project != value)
        {
          _project = value;

          this.OnProjectChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(false)]
    public bool ReadOnly
    {
      get => _readOnly;
      set => _readOnly = value;
    }

    #endregion Properties

    #region Methods

    protected virtual void CreateContextMenu()
    {
      _contextMenu = new ContextMenuStrip();
      // Each created item is also kept in a field so ContextMenuStrip_Opening can enable or
      // disable it against the current selection and ReadOnly.
      _contextMenu.Items.Add(_addToolStripMenuItem = new ToolStripMenuItem(EmbeddedStringTable.LookupString(15590), Properties.Resources.ResourceBitmap23, this.AddToolStripMenuItem_Click));
      _contextMenu.Items.Add(_deleteToolStripMenuItem = new ToolStripMenuItem(EmbeddedStringTable.LookupString(15468), Properties.Resources.ResourceBitmap07, this.DeleteToolStripMenuItem_Click));
      _contextMenu.Items.Add(new ToolStripSeparator());
      _contextMenu.Items.Add(_copyToolStripMenuItem = new ToolStripMenuItem(EmbeddedStringTable.LookupString(15460), Properties.Resources.ResourceBitmap05, this.CopyToolStripMenuItem_Click));
      _contextMenu.Items.Add(new ToolStripSeparator());
      _contextMenu.Items.Add(_exportToolStripMenuItem = new ToolStripMenuItem(EmbeddedStringTable.LookupString(15458), Properties.Resources.ResourceBitmap10, this.ExportToolStripMenuItem_Click));
      _contextMenu.Items.Add(new ToolStripSeparator());
      _contextMenu.Items.Add(_filterToolStripMenuItem = new ToolStripMenuItem(EmbeddedStringTable.LookupString(15477), null, this.FilterToolStripMenuItem_Click));
      _contextMenu.Items.Add(new ToolStripSeparator());
      _contextMenu.Items.Add(_editToolStripMenuItem = new ToolStripMenuItem(EmbeddedStringTable.LookupString(15453), Properties.Resources.ResourceBitmap24, this.EditToolStripMenuItem_Click){Font = FontFactory.Create(_contextMenu.Font, FontStyle.Bold)});
      _contextMenu.Opening += this.ContextMenuStrip_Opening;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.CleanUpMenu();
        this.ClearUpEventHandlers();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Reload runs before subscribers are told, so handlers see rows that already reflect the new
    /// collection.
    /// </summary>
    protected virtual void OnCollectionChanged(EventArgs e)
    {
      this.Reload();

      if (this.Events[_eventCollectionChanged] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    protected override void OnContextMenuChanged(EventArgs e)
    {
      this.CleanUpMenu();

      base.OnContextMenuChanged(e);
    }

    /// <summary>
    /// Activating a row (double-click or Enter) opens the same edit path as the Edit menu item.
    /// </summary>
    protected override void OnItemActivate(EventArgs e)
    {
      base.OnItemActivate(e);

      this.EditSelection();
    }

    protected override void OnItemChecked(ItemCheckedEventArgs e)
    {
      // _updating is set while rows are being filled, so check states set during display are not
      // written back into item.Enabled; ReadOnly also blocks the write-back.
      if (!_updating && !_readOnly)
      {
        TItem item;
        item = this.GetItem(e.Item);

        if (item != null)
        {
          item.Enabled = e.Item.Checked;
        }
      }

      base.OnItemChecked(e);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      if (e.KeyData.IsContextMenuHotKey())
      {
        // Point.Empty places the menu at the control's top-left corner, because a keyboard-opened
        // menu has no mouse position.
        this.ShowContextMenu(Point.Empty);
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      if (e.Button == MouseButtons.Right)
      {
        this.ShowContextMenu(e.Location);
      }
    }

    protected abstract TItem OnRequestAddItem();

    protected abstract bool OnRequestEditItem(TItem item);

    protected abstract void UpdateDisplayItem(ListViewItem displayItem, TItem item);

    protected virtual void OnProjectChanged(EventArgs e)
    {
      if (this.Events[_eventProjectChanged] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    protected override void OnRequestReload(EventArgs e)
    {
      base.OnRequestReload(e);

      this.Reload();
    }

    protected override void OnRowDrag(ListViewItemDragEventArgs e)
    {
      // _skipChangeEvents stays set for the whole move, so the collection notifications it raises
      // are ignored rather than adding or removing rows; the finally block clears it even if the
      // move throws.
      if (!_readOnly)
      {
        try
        {
          _skipChangeEvents = true;
          WebCrawlerUiHelpers.MoveItem<TItem>(_collection, e.Item.Index, e.InsertionIndex);
        }
        finally
        {
          _skipChangeEvents = false;
        }
      }
      else
      {
        SystemSounds.Exclamation.Play();
      }

      base.OnRowDrag(e);
    }

    /// <summary>
    /// Places the row at the item's position in the collection, falling back to the end when the
    /// item is not in it. For example, an item at collection index 2 becomes Items[2], and during
    /// Reload each index equals the current row count.
    /// </summary>
    private void AddItem(TItem item)
    {
      ListViewItem displayItem;
      int index;

      _updating = true;

      index = _collection.IndexOf(item);

      displayItem = this.GetNewItem();

      this.UpdateItem(displayItem, item);

      if (index >= 0)
      {
        this.Items.Insert(index, displayItem);
      }
      else
      {
        this.Items.Add(displayItem);
      }

      _updating = false;
    }

    private void AddNewItem()
    {
      if (!_readOnly)
      {
        TItem item;

        // The subclass creates the item, and a null result means nothing is added.
        item = this.OnRequestAddItem();

        if (item != null)
        {
          this.AddItem(item);
        }
      }
      else
      {
        SystemSounds.Exclamation.Play();
      }
    }

    private void AddToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.AddNewItem();
    }

    private void CleanUpMenu()
    {
    }

    private void ClearUpEventHandlers()
    {
      if (_collection != null)
      {
        _collection.CollectionChanged -= this.CollectionChangedHandler;
        _collection.PropertyChanged -= this.PropertyChangedHandler;
      }
    }

    /// <summary>
    /// ChangeType is tested as flags, so one notification can both clear and add. A notification
    /// with no item stands for a bulk change: Clear empties the rows and Add rebuilds them all
    /// through Reload.
    /// </summary>
    private void CollectionChangedHandler(object sender, ObservableCollectionChangedEventArgs<TItem> e)
    {
      TItem item;
      ChangeType changeType;

      if (!_skipChangeEvents)
      {
        item = e.Item;
        changeType = e.ChangeType;

        if (item == null)
        {
          if ((changeType & ChangeType.Clear) != 0)
          {
            this.Items.Clear();
          }

          if ((changeType & ChangeType.Add) != 0)
          {
            this.Reload();
          }
        }
        else
        {
          // A single added item is inserted at its collection position and then selected, and a
          // replaced item has its row redrawn and selected.
          if ((changeType & ChangeType.Add) != 0)
          {
            this.AddItem(item);
            this.SelectItem(item);
          }

          if ((changeType & ChangeType.Replace) != 0)
          {
            this.UpdateItem(item);
            this.SelectItem(item);
          }

          if ((changeType & ChangeType.Remove) != 0)
          {
            this.RemoveItem(item);
          }
        }
      }
    }

    private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
    {
      bool hasSelection;

      hasSelection = this.SelectedItem != null;

      // Copy only needs a selection and Export only needs at least one row, so both stay available
      // in read-only mode, while Add, Edit and Delete are disabled.
      _editToolStripMenuItem.Enabled = !_readOnly && hasSelection;
      _copyToolStripMenuItem.Enabled = hasSelection;
      _addToolStripMenuItem.Enabled = !_readOnly;
      _deleteToolStripMenuItem.Enabled = !_readOnly && hasSelection;
      _exportToolStripMenuItem.Enabled = this.Items.Count != 0;
    }

    private void CopyToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.CopySelectionToClipboard();
    }

    private void DeleteSelection()
    {
      int count;
      // Treating read-only as an empty selection routes it to the same warning sound as having
      // nothing selected.
      count = _readOnly ? 0 : this.SelectedIndices.Count;

      if (count != 0)
      {
        ListViewItem[] selection;

        // The selection is copied first because removing rows changes SelectedItems, so removing
        // while reading it by index would skip rows.
        selection = new ListViewItem[count];

        for (int i = 0; i < count; i++)
        {
          selection[i] = this.SelectedItems[i];
        }

        for (int i = 0; i < count; i++)
        {
          this.RemoveItem(selection[i]);
        }
      }
      else
      {
        SystemSounds.Exclamation.Play();
      }
    }

    private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.DeleteSelection();
    }

    private void EditItem(TItem item)
    {
      // The row is redrawn only when the subclass reports that the edit was accepted.
      if (this.OnRequestEditItem(item))
      {
        this.UpdateItem(item);
      }
    }

    private void EditSelection()
    {
      TItem item;
      ListViewItem displayItem;

      if (!_readOnly)
      {
        displayItem = this.SelectedItem;

        if (displayItem != null)
        {
          item = this.GetItem(displayItem);
        }
        else
        {
          item = null;
        }

        if (item != null)
        {
          this.EditItem(item);
        }
        else
        {
          SystemSounds.Exclamation.Play();
        }
      }
      else
      {
        SystemSounds.Exclamation.Play();
      }
    }

    private void EditToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.EditSelection();
    }

    private void ExportToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.Export();
    }

    private void FilterToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.ShowFilterBar = !this.ShowFilterBar;

      _filterToolStripMenuItem.Checked = this.ShowFilterBar;
    }

    /// <summary>
    /// Finds the collection item whose Id matches the Guid stored in the row's Name, by a linear
    /// scan. It returns null when the row is null, its Name is not a Guid, or no item has that Id.
    /// </summary>
    private TItem GetItem(ListViewItem displayItem)
    {
      TItem item;

      item = null;

      if (displayItem != null)
      {
        Guid id;
        if (Guid.TryParse(displayItem.Name, out id))
        {
          int index;

          index = 0;

          while (index < _collection.Count)
          {
            TItem candidate;

            candidate = _collection[index];

            if (id.Equals(candidate.Id))
            {
              item = candidate;
              break;
            }

            index++;
          }
        }
      }

      return item;
    }

    /// <summary>
    /// Looks the row up by the item's Id formatted as a string key; it returns null when no row has
    /// that name.
    /// </summary>
    private ListViewItem GetListItem(TItem item)
    {
      string key;
      System.Windows.Forms.ListView.ListViewItemCollection items;
      Guid id;

      id = item.Id;
      key = id.ToString(EmbeddedStringTable.LookupString(14680));

      items = this.Items;

      return items.ContainsKey(key) ? items[key] : null;
    }

    private void PropertyChangedHandler(object sender, PropertyChangedEventArgs e)
    {
      if (!_skipChangeEvents && !string.IsNullOrEmpty(e.PropertyName))
      {
        int index;

        // Takes the text after the last '.' of the property name as a collection index, so a name
        // such as "Items.3" refreshes the row of item 3. Indexes outside the collection are
        // ignored, but a last segment that is not a number makes Convert.ToInt32 throw.
        index = Convert.ToInt32(e.PropertyName.Substring(e.PropertyName.LastIndexOf('.') + 1));

        if (index >= 0 && index < _collection.Count)
        {
          this.UpdateItem(_collection[index]);
        }
      }
    }

    private void Reload()
    {
      System.Windows.Forms.ListView.ListViewItemCollection items;

      // BeginUpdate and EndUpdate bracket the rebuild so the list view repaints once instead of
      // once per added row.
      this.BeginUpdate();

      items = this.Items;

      items.Clear();

      if (_collection != null)
      {
        for (int i = 0; i < _collection.Count; i++)
        {
          TItem item;

          item = _collection[i];

          this.AddItem(item);
        }
      }

      // After a rebuild the first row gets focus and becomes the only selected row, so keyboard
      // and menu commands have a target.
      if (items.Count != 0)
      {
        this.FocusedItem = items[0];
        this.SelectedItems.Clear();
        items[0].Selected = true;
      }

      this.EndUpdate();
    }

    private void RemoveItem(ListViewItem displayItem)
    {
      TItem item;

      item = this.GetItem(displayItem);

      // The row is removed before the item, so when the collection reports the removal,
      // CollectionChangedHandler finds no row left to remove.
      this.Items.Remove(displayItem);

      if (item != null)
      {
        _collection.Remove(item);
      }
    }

    /// <summary>
    /// Used for removals reported by the collection; the row may already be gone, which GetListItem
    /// reports as null.
    /// </summary>
    private void RemoveItem(TItem item)
    {
      ListViewItem listItem;

      listItem = this.GetListItem(item);

      if (listItem != null)
      {
        this.Items.Remove(listItem);
      }

      _collection?.Remove(item);
    }

    private void SelectItem(TItem item)
    {
      if (item != null)
      {
        ListViewItem listItem;

        listItem = this.GetListItem(item);

        if (listItem != null)
        {
          // Selection is made exclusive and the row is scrolled into view.
          this.SelectedItems.Clear();
          listItem.Selected = true;
          listItem.EnsureVisible();
        }
      }
    }

    private void ShowContextMenu(Point location)
    {
      ContextMenuStrip contextMenu;

      // A menu assigned through ContextMenuStrip takes precedence; otherwise the built-in menu is
      // built again each time one is shown.
      contextMenu = this.ContextMenuStrip;

      if (contextMenu == null)
      {
        this.CreateContextMenu();

        contextMenu = _contextMenu;
      }

      contextMenu.Show(this, location);
    }

    /// <summary>
    /// Both Name and Tag are set after the subclass draws the row. Name is the key that GetItem and
    /// GetListItem rely on to match rows to items.
    /// </summary>
    private void UpdateItem(ListViewItem displayItem, TItem item)
    {
      try
      {
        _updating = true;

        this.UpdateDisplayItem(displayItem, item);
      }
      finally
      {
        _updating = false;
      }

      displayItem.Name = item.Id.ToString(EmbeddedStringTable.LookupString(14983));
      displayItem.Tag = item;
    }

    private void UpdateItem(TItem item)
    {
      ListViewItem listItem;

      listItem = this.GetListItem(item);

      if (listItem != null)
      {
        this.UpdateItem(listItem, item);
      }
    }

    #endregion Methods

    #region Fields

    /// <summary>
    /// Keys that identify this class's handlers in the control's Events list.
    /// </summary>
    private static readonly object _eventCollectionChanged = new object();
    private static readonly object _eventProjectChanged = new object();
    private ToolStripMenuItem _addToolStripMenuItem;
    private TCollection _collection;
    private ContextMenuStrip _contextMenu;
    private ToolStripMenuItem _copyToolStripMenuItem;
    private ToolStripMenuItem _deleteToolStripMenuItem;
    private ToolStripMenuItem _editToolStripMenuItem;
    private ToolStripMenuItem _exportToolStripMenuItem;

    private WebCrawlerFeatureSupport _featureSupport;
    private ToolStripMenuItem _filterToolStripMenuItem;

    private WebCrawlerProject _project;
    private bool _readOnly;
    /// <summary>
    /// Set while a drag moves items in the collection, so the collection's change notifications are
    /// ignored.
    /// </summary>
    private bool _skipChangeEvents;
    /// <summary>
    /// Set while rows are created or redrawn, so OnItemChecked does not treat the resulting check
    /// changes as user input.
    /// </summary>
    private bool _updating;

    #endregion Fields

    #region Interface Implementations

    /// <summary>
    /// Returns true for Copy and Delete, the only actions this view handles; any other action
    /// returns false so it can be handled elsewhere.
    /// </summary>
    bool IActionProcessor.Execute(ApplicationAction action)
    {
      bool result;

      switch (action)
      {
        case ApplicationAction.Copy:
          {
            this.CopySelectionToClipboard();
            result = true;
          }
          break;
        case ApplicationAction.Delete:
          {
            this.DeleteSelection();
            result = true;
          }
          break;
        default:
          result = false;
          break;
      }

      return result;
    }

    #endregion Interface Implementations
  }
}
