/*
 * Shows crawled links in a list whose rows are filtered by link category, colored by state and
 * backed by a map from each Uri to the item index the base list returned when it was added. Items
 * flow from AddItem or Bind through ShouldInclude, then CreateDisplayItem and UpdateUriItem, which
 * fill the cells from each column header's tagged LinkInfoListViewColumn. Changing a show flag
 * reloads the items, while changing a color only refreshes them. Context menu commands act either
 * on the single selected row or on every selected row, and local-file commands check that the file
 * exists first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.Web.Crawler.Ui.Commands;
using Cyotek.Web.Crawler.Ui.Properties;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  public abstract class LinkInfoListView : ListViewBase<LinkInfo>
  {
    #region Static Fields

    /// <summary>
    /// Identity keys into the inherited Events handler list; each event below stores and looks up
    /// its handlers under one of these objects.
    /// </summary>
    private static readonly object _missingItemColorChanged = new object();

    private static readonly object _newItemColorChanged = new object();

    private static readonly object _showExcludedItemsChanged = new object();

    private static readonly object _showExternalItemsChanged = new object();

    private static readonly object _showLocalFileCommandsChanged = new object();

    private static readonly object _showMissingItemsChanged = new object();

    private static readonly object _showNormalItemsChanged = new object();

    private static readonly object _showOutdatedItemsChanged = new object();

    #endregion

    #region Fields

    private ToolStripMenuItem _addRuleMenuItem;

    private ToolStripMenuItem _editContentMenuItem;

    private bool _enableHighlighting;

    private ToolStripMenuItem _locateFileMenuItem;

    private Color _missingItemColor;

    private Color _newItemColor;

    private ToolStripMenuItem _openFileMenuItem;

    private ToolStripMenuItem _openUrlMenuItem;

    private bool _showExcludedItems;

    private bool _showExternalItems;

    private bool _showLocalFileCommands;

    private bool _showMissingItems;

    private bool _showNormalItems;

    private bool _showOutdatedItems;

    private ToolStripMenuItem _showPropertiesMenuItem;

    /// <summary>
    /// Maps each added link's Uri to the index returned by base.AddItem; rebuilt empty by Bind and
    /// Clear so stale indices never survive a reload.
    /// </summary>
    private Dictionary<Uri, int> _uriIndices;

    private ToolStripMenuItem _viewLinkJoinsMenuItem;

    #endregion

    #region Constructors

    /// <summary>
    /// All five category filters start on and highlighting is enabled, while ShowLocalFileCommands
    /// keeps its default of false.
    /// </summary>
    protected LinkInfoListView()
    {
      _uriIndices = new Dictionary<Uri, int>();

      _enableHighlighting = true;
      _missingItemColor = Color.Maroon;
      _newItemColor = Color.SeaGreen;
      _showOutdatedItems = true;
      _showNormalItems = true;
      _showMissingItems = true;
      _showExternalItems = true;
      _showExcludedItems = true;
    }

    /// <summary>
    /// Each column goes through CreateColumn so its header Tag holds the enum value that
    /// GetColumnText and GetComparer read back.
    /// </summary>
    protected LinkInfoListView(LinkInfoListViewColumn[] columns)
      : this()
    {
      for (int i = 0; i < columns.Length; i++)
      {
        this.ListView.Columns.Add(this.CreateColumn(columns[i]));
      }
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler MissingItemColorChanged
    {
      add => this.Events.AddHandler(_missingItemColorChanged, value);
      remove => this.Events.RemoveHandler(_missingItemColorChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler NewItemColorChanged
    {
      add => this.Events.AddHandler(_newItemColorChanged, value);
      remove => this.Events.RemoveHandler(_newItemColorChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler ShowExcludedItemsChanged
    {
      add => this.Events.AddHandler(_showExcludedItemsChanged, value);
      remove => this.Events.RemoveHandler(_showExcludedItemsChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler ShowExternalItemsChanged
    {
      add => this.Events.AddHandler(_showExternalItemsChanged, value);
      remove => this.Events.RemoveHandler(_showExternalItemsChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler ShowLocalFileCommandsChanged
    {
      add => this.Events.AddHandler(_showLocalFileCommandsChanged, value);
      remove => this.Events.RemoveHandler(_showLocalFileCommandsChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler ShowMissingItemsChanged
    {
      add => this.Events.AddHandler(_showMissingItemsChanged, value);
      remove => this.Events.RemoveHandler(_showMissingItemsChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler ShowNormalItemsChanged
    {
      add => this.Events.AddHandler(_showNormalItemsChanged, value);
      remove => this.Events.RemoveHandler(_showNormalItemsChanged, value);
    }

    [Category("Property Changed")]
    public event EventHandler ShowOutdatedItemsChanged
    {
      add => this.Events.AddHandler(_showOutdatedItemsChanged, value);
      remove => this.Events.RemoveHandler(_showOutdatedItemsChanged, value);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Raises no event and refreshes nothing, so a change only shows on rows as they are next
    /// updated through UpdateUriItem.
    /// </summary>
    [DefaultValue(true)]
    [Category("Appearance")]
    public virtual bool EnableHighlighting
    {
      get => _enableHighlighting;
      set => _enableHighlighting = value;
    }

    [Category("Appearance")]
    [DefaultValue(typeof(Color), "Maroon")]
    public Color MissingItemColor
    {
      get => _missingItemColor;
      set
      {
        // The event fires, and items are refreshed, only when the color really changes; setting
        // the same value is a no-op.
        if (this.MissingItemColor != value)
        {
          _missingItemColor = value;

          this.OnMissingItemColorChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(Color), "SeaGreen")]
    public Color NewItemColor
    {
      get => _newItemColor;
      set
      {
        if (this.NewItemColor != value)
        {
          _newItemColor = value;
          this.OnNewItemColorChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Like the other show flags, a real change reloads the items through its On...Changed method
    /// so ShouldInclude is applied again.
    /// </summary>
    [DefaultValue(true)]
    [Category("Appearance")]
    public bool ShowExcludedItems
    {
      get => _showExcludedItems;
      set
      {
        if (_showExcludedItems != value)
        {
          _showExcludedItems = value;
          this.OnShowExcludedItemsChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(true)]
    [Category("Appearance")]
    public virtual bool ShowExternalItems
    {
      get => _showExternalItems;
      set
      {
        if (_showExternalItems != value)
        {
          _showExternalItems = value;
          this.OnShowExternalItemsChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(false)]
    [Category("Behavior")]
    public bool ShowLocalFileCommands
    {
      get => _showLocalFileCommands;
      set
      {
        if (_showLocalFileCommands != value)
        {
          _showLocalFileCommands = value;
          this.OnShowLocalFileCommandsChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(true)]
    [Category("Appearance")]
    public virtual bool ShowMissingItems
    {
      get => _showMissingItems;
      set
      {
        if (_showMissingItems != value)
        {
          _showMissingItems = value;
          this.OnShowMissingItemsChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(true)]
    [Category("Appearance")]
    public virtual bool ShowNormalItems
    {
      get => _showNormalItems;
      set
      {
        if (_showNormalItems != value)
        {
          _showNormalItems = value;
          this.OnShowNormalItemsChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(true)]
    [Category("Appearance")]
    public virtual bool ShowOutdatedItems
    {
      get => _showOutdatedItems;
      set
      {
        if (_showOutdatedItems != value)
        {
          _showOutdatedItems = value;
          this.OnShowOutdatedItemsChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// When the base list accepts the entry (index other than -1), the first index seen for its Uri
    /// is recorded; a later entry with the same Uri leaves the earlier mapping in place.
    /// </summary>
    public override int AddItem(LinkInfo entry)
    {
      int added = base.AddItem(entry);
      int existing = added;

      if (added != -1)
      {
        if (!_uriIndices.ContainsKey(entry.Uri))
        {
          _uriIndices.Add(entry.Uri, added);
        }
      }

      return existing;
    }

    /// <summary>
    /// Adds a new <see cref="ColumnHeader"/> created for the specified <see cref="LinkInfoListViewColumn"/>.
    /// </summary>
    /// <param name="column">The column to create a new <see cref="ColumnHeader"/> for.</param>
    /// <returns>The created <see cref="ColumnHeader"/>.</returns>
    public ColumnHeader AddStandardColumn(LinkInfoListViewColumn column)
    {
      ColumnHeader columnHeader = this.CreateColumn(column);

      this.ListView.Columns.Add(columnHeader);

      return columnHeader;
    }

    /// <summary>
    /// The index map is replaced before the base binds, so indices recorded through AddItem during
    /// the bind start from an empty map.
    /// </summary>
    public override void Bind(ICollection<LinkInfo> items)
    {
      _uriIndices = new Dictionary<Uri, int>();

      base.Bind(items);
    }

    public override void Clear()
    {
      _uriIndices = new Dictionary<Uri, int>();

      base.Clear();
    }

    /// <summary>
    /// Inserts a new <see cref="ColumnHeader"/> for the specified <see cref="LinkInfoListViewColumn"/> at the specified index.
    /// </summary>
    /// <param name="index">The index to insert the column at.</param>
    /// <param name="column">The column to create a new <see cref="ColumnHeader"/> for.</param>
    /// <returns>The created <see cref="ColumnHeader"/>.</returns>
    public ColumnHeader InsertStandardColumn(int index, LinkInfoListViewColumn column)
    {
      ColumnHeader columnHeader = this.CreateColumn(column);

      this.ListView.Columns.Insert(index, columnHeader);

      return columnHeader;
    }

    /// <summary>
    /// Looks up the stored item index, converts it to the displayed row with GetVirtualIndex, and
    /// selects and scrolls to that row. If the Uri is known but its row is filtered out, the
    /// selection is still cleared and nothing is selected; an unknown Uri leaves the selection
    /// alone.
    /// </summary>
    public void SelectUri(Uri uri)
    {
      int index = this.GetIndex(uri);

      if (index != -1)
      {
        index = this.GetVirtualIndex(index);

        this.SelectedIndices.Clear();

        if (index != -1)
        {
          this.SelectedIndices.Add(index);
          this.EnsureVisible(index);
        }
      }
    }

    /// <summary>
    /// Builds a row keyed by the Uri's original string, then adds empty subitems until there is one
    /// cell per column. For example, with four columns the loop runs for indices 1 to 3, giving
    /// four cells, so UpdateUriItem can write SubItems[i] for every column index.
    /// </summary>
    protected override ListViewItem CreateDisplayItem(LinkInfo item)
    {
      string result = null;
      int columnIndex = 1;
      CrawlerListViewItem displayItem = new CrawlerListViewItem(item.Uri);

      result = item.Uri.OriginalString;

      displayItem.Name = result;
      displayItem.Text = result;
      displayItem.Tag = displayItem.Name;

      while (columnIndex < this.ListView.Columns.Count)
      {
        displayItem.SubItems.Add(string.Empty);

        columnIndex++;
      }

      this.UpdateUriItem(item, displayItem);

      return displayItem;
    }

    /// <summary>
    /// Disposes the menu items this class created and clears the references; the separators were
    /// handed to the menu's item collection.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        _openUrlMenuItem?.Dispose();
        _openUrlMenuItem = null;
        _showPropertiesMenuItem?.Dispose();
        _showPropertiesMenuItem = null;
        _openFileMenuItem?.Dispose();
        _openFileMenuItem = null;
        _locateFileMenuItem?.Dispose();
        _locateFileMenuItem = null;
        _editContentMenuItem?.Dispose();
        _editContentMenuItem = null;
        _addRuleMenuItem?.Dispose();
        _addRuleMenuItem = null;
        _viewLinkJoinsMenuItem?.Dispose();
        _viewLinkJoinsMenuItem = null;
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the menu around the base items. Open URL goes first; when local-file commands are on,
    /// Locate, Open File and Edit follow at 1 to 3 and ctrlIndex becomes 4, otherwise it is 1. A
    /// separator, Add Rule and another separator go at ctrlIndex onward, and View Link Joins and a
    /// bold Properties item are appended at the end, each after a separator.
    /// </summary>
    protected override void FillContextMenu(ContextMenuStrip contextMenu)
    {
      ToolStripItemCollection items;

      base.FillContextMenu(contextMenu);

      items = contextMenu.Items;

      _openUrlMenuItem = new ToolStripMenuItem("Open URL", Properties.Resources.ResourceBitmap22, this.OpenUrlHandler);
      _showPropertiesMenuItem = new ToolStripMenuItem("Properties", Properties.Resources.ResourceBitmap24, this.ShowPropertiesHandler)
      {
        Font = FontFactory.Create(contextMenu.Font, FontStyle.Bold)
      };
      _viewLinkJoinsMenuItem = new ToolStripMenuItem(CommandText.ViewLinkJoinsCaption, Properties.Resources.ResourceBitmap15, this.FindJoinsHandler);
      _addRuleMenuItem = new ToolStripMenuItem(CommandText.AddRuleCaption, Properties.Resources.ResourceBitmap01, this.AddRuleHandler);

      // The three file items are created only when the flag is true at the moment the menu is
      // filled.
      if (this.ShowLocalFileCommands)
      {
        _openFileMenuItem = new ToolStripMenuItem("Open File", Properties.Resources.ResourceBitmap22, this.OpenFileHandler);
        _locateFileMenuItem = new ToolStripMenuItem(CommandText.ListView_ShowInFileExplorer, Properties.Resources.ResourceBitmap22, this.LocateFileHandler);
        _editContentMenuItem = new ToolStripMenuItem("Edit File", Properties.Resources.ResourceBitmap08, this.EditFileHandler);
      }

      items.Insert(0, _openUrlMenuItem);

      int ctrlIndex;
      if (this.ShowLocalFileCommands)
      {
        items.Insert(1, _locateFileMenuItem);
        items.Insert(2, _openFileMenuItem);
        items.Insert(3, _editContentMenuItem);
        ctrlIndex = 4;
      }
      else
      {
        ctrlIndex = 1;
      }

      items.Insert(ctrlIndex, new ToolStripSeparator());
      items.Insert(ctrlIndex + 1, _addRuleMenuItem);
      items.Insert(ctrlIndex + 2, new ToolStripSeparator());

      items.Add(new ToolStripSeparator());
      items.Add(_viewLinkJoinsMenuItem);

      items.Add(new ToolStripSeparator());
      items.Add(_showPropertiesMenuItem);
    }

    /// <summary>
    /// Reads the column kind from the header Tag; a header without that tag, or a null value,
    /// yields an empty string, and the text is normalized to Windows line breaks before display.
    /// </summary>
    protected override string GetColumnText(LinkInfo item, ColumnHeader columnHeader)
    {
      string result;
      object tag;

      tag = columnHeader.Tag;

      result = tag is LinkInfoListViewColumn column ? LinkInfoTextSupport.GetValue(item, column) : string.Empty;

      if (result == null)
      {
        result = string.Empty;
      }

      return result.NormalizeLinebreaks(LinebreakStyle.Windows);
    }

    /// <summary>
    /// Casts the header Tag directly, so it expects the sorted column to have been created through
    /// CreateColumn, AddStandardColumn or InsertStandardColumn.
    /// </summary>
    protected override IComparer<int> GetComparer(int column, Cyotek.Collections.SortOrder order)
    {
      return new LinkInfoSorter(this.Items, (LinkInfoListViewColumn)this.ListView.Columns[column].Tag, order);
    }

    /// <summary>
    /// Excluded links show an icon chosen by their skip reason; all others use the "link" key.
    /// </summary>
    protected virtual string GetImageKey(LinkInfo entry)
    {
      return entry.Excluded ? WebCrawlerUiHelpers.GetSkipReasonIconKey(entry.SkipReason) : "link";
    }

    /// <summary>
    /// Returns the index recorded by AddItem for the Uri, or -1 when the Uri was never added since
    /// the last Bind or Clear.
    /// </summary>
    protected int GetIndex(Uri uri)
    {
      bool exists;
      int result;

      exists = _uriIndices.TryGetValue(uri, out result);

      if (!exists)
      {
        result = -1;
      }

      return result;
    }

    /// <summary>
    /// Only the HTTP status column is right-aligned; every other column is left-aligned.
    /// </summary>
    protected virtual HorizontalAlignment GetSuggestedColumnAlignment(LinkInfoListViewColumn column)
    {
      return column == LinkInfoListViewColumn.HttpStatus ? HorizontalAlignment.Right : HorizontalAlignment.Left;
    }

    /// <summary>
    /// Default header widths per column kind; for example Uri gets 360, Status 75, and any kind not
    /// listed, such as HttpStatus, falls to 60.
    /// </summary>
    protected virtual int GetSuggestedColumnWidth(LinkInfoListViewColumn column)
    {
      int result;

      result = column switch
      {
        LinkInfoListViewColumn.Uri => 360,
        LinkInfoListViewColumn.SkipReason => 120,
        LinkInfoListViewColumn.RedirectsTo or LinkInfoListViewColumn.LocalFile => 240,
        LinkInfoListViewColumn.Title or LinkInfoListViewColumn.Description or LinkInfoListViewColumn.Error => 140,
        LinkInfoListViewColumn.Status => 75,
        LinkInfoListViewColumn.ContentType or LinkInfoListViewColumn.HttpStatusDescription or LinkInfoListViewColumn.LastModified => 90,
        _ => 60
      };

      return result;
    }

    /// <summary>
    /// Every command is enabled only while at least one row is selected; the file commands are
    /// touched only when the flag says they were created.
    /// </summary>
    protected override void OnContextMenuOpening(System.ComponentModel.CancelEventArgs e)
    {
      bool enabled = this.ListView.SelectedIndices.Count != 0;

      _openUrlMenuItem.Enabled = enabled;
      _showPropertiesMenuItem.Enabled = enabled;
      _addRuleMenuItem.Enabled = enabled;
      _viewLinkJoinsMenuItem.Enabled = enabled;

      if (this.ShowLocalFileCommands)
      {
        _openFileMenuItem.Enabled = enabled;
        _locateFileMenuItem.Enabled = enabled;
        _editContentMenuItem.Enabled = enabled;
      }

      base.OnContextMenuOpening(e);
    }

    /// <summary>
    /// A color change needs no new filtering, so the existing items are refreshed rather than
    /// reloaded.
    /// </summary>
    protected virtual void OnMissingItemColorChanged(EventArgs e)
    {
      this.RefreshItems();

      ((EventHandler)this.Events[_missingItemColorChanged])?.Invoke(this, e);
    }

    protected virtual void OnNewItemColorChanged(EventArgs e)
    {
      this.RefreshItems();

      ((EventHandler)this.Events[_newItemColorChanged])?.Invoke(this, e);
    }

    /// <summary>
    /// Reloads the items so the new flag is applied through ShouldInclude before subscribers are
    /// told.
    /// </summary>
    protected virtual void OnShowExcludedItemsChanged(EventArgs e)
    {
      this.LoadItems();

      ((EventHandler)this.Events[_showExcludedItemsChanged])?.Invoke(this, e);
    }

    protected virtual void OnShowExternalItemsChanged(EventArgs e)
    {
      this.LoadItems();

      ((EventHandler)this.Events[_showExternalItemsChanged])?.Invoke(this, e);
    }

    /// <summary>
    /// Only raises the event; the context menu is not rebuilt here.
    /// </summary>
    protected virtual void OnShowLocalFileCommandsChanged(EventArgs e)
    {
      ((EventHandler)this.Events[_showLocalFileCommandsChanged])?.Invoke(this, e);
    }

    protected virtual void OnShowMissingItemsChanged(EventArgs e)
    {
      this.LoadItems();

      ((EventHandler)this.Events[_showMissingItemsChanged])?.Invoke(this, e);
    }

    protected virtual void OnShowNormalItemsChanged(EventArgs e)
    {
      this.LoadItems();

      ((EventHandler)this.Events[_showNormalItemsChanged])?.Invoke(this, e);
    }

    protected virtual void OnShowOutdatedItemsChanged(EventArgs e)
    {
      this.LoadItems();

      ((EventHandler)this.Events[_showOutdatedItemsChanged])?.Invoke(this, e);
    }

    /// <summary>
    /// Each link is placed in exactly one category by the order of these checks, and only that
    /// category's flag applies. For example, an external link that is also missing is shown only
    /// when ShowExternalItems is true, whatever ShowMissingItems says. The base filter must also
    /// pass, but is skipped when the flag is false; null items are never shown.
    /// </summary>
    protected override bool ShouldInclude(LinkInfo item)
    {
      bool result;

      if (item is not null)
      {
        if (item.IsExternal)
        {
          result = this._showExternalItems && base.ShouldInclude(item);
        }
        else if (item.Excluded)
        {
          result = this._showExcludedItems && base.ShouldInclude(item);
        }
        else if (item.IsNewOrUpdated)
        {
          result = this._showOutdatedItems && base.ShouldInclude(item);
        }
        else if (item.IsMissing)
        {
          result = this._showMissingItems && base.ShouldInclude(item);
        }
        else
        {
          result = this._showNormalItems && base.ShouldInclude(item);
        }
      }
      else
      {
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Writes every column's text into the row, with column 0 going to the item's own text, then
    /// applies highlighting, the icon and the tooltip.
    /// </summary>
    protected void UpdateUriItem(LinkInfo entry, ListViewItem item)
    {
      System.Windows.Forms.ListView.ColumnHeaderCollection columns;

      columns = this.ListView.Columns;

      for (int i = 0; i < columns.Count; i++)
      {
        string text;

        text = this.GetColumnText(entry, columns[i]);

        if (i == 0)
        {
          item.Text = text;
        }
        else
        {
          item.SubItems[i].Text = text;
        }
      }

      if (_enableHighlighting)
      {
        this.UpdateForegroundColor(item, entry);
      }

      this.UpdateImageIndex(item, entry);

      this.ListView.SetItemToolTip(item);
    }

    /// <summary>
    /// Acts only on the single selected row, passing its Uri to the command found through the
    /// service manager.
    /// </summary>
    private void AddRuleHandler(object sender, EventArgs e)
    {
      this.SelectedItemHandler(x => ServiceManager.Current.CommandManager[typeof(AddRuleCommand)].Execute(default(CommandSource), new object[] { x.Uri }));
    }

    /// <summary>
    /// Runs the file action once per selected row, each after the existence check, so several
    /// failing rows give several warnings.
    /// </summary>
    private void SelectedLocalFilesHandler(Action<string> fileHandler)
    {
      foreach (int rowIndex in this.ListView.SelectedIndices)
      {
        LinkInfo selectedItem;

        selectedItem = this.GetItem(rowIndex);

        this.EnsureFilenameExists(selectedItem, fileHandler);
      }
    }

    /// <summary>
    /// The header Name is the enum's name and the Tag holds the enum value, which ties the header
    /// back to its column kind.
    /// </summary>
    private ColumnHeader CreateColumn(LinkInfoListViewColumn column)
    {
      return new ColumnHeader
      {
        Tag = column,
        Text = LinkInfoTextSupport.GetTitle(column),
        Width = this.GetSuggestedColumnWidth(column),
        TextAlign = this.GetSuggestedColumnAlignment(column),
        Name = column.ToString()
      };
    }

    private void EditFileHandler(object sender, EventArgs e)
    {
      this.SelectedItemHandler(WebCrawlerUiHelpers.EditFile);
    }

    /// <summary>
    /// Warns instead of calling the handler when the link has no local file name, or when no file
    /// exists at that path.
    /// </summary>
    private void EnsureFilenameExists(LinkInfo entry, Action<string> handler)
    {
      string filename = entry.LocalFileName;

      if (string.IsNullOrEmpty(filename))
      {
        MessageWindow.Warn(string.Format(CommandText.ListView_FilenameNotDetermined, entry.Uri), AssemblyHelpers.GetProductName());
      }

      else if (!System.IO.File.Exists(filename))
      {
        MessageWindow.Warn(string.Format(CommandText.ListView_FileNotFound, filename), AssemblyHelpers.GetProductName());
      }
      else
      {
        handler(filename);
      }
    }

    private void FindJoinsHandler(object sender, EventArgs e)
    {
      this.SelectedItemHandler(x => ServiceManager.Current.CommandManager[typeof(ViewLinkJoinsCommand)].Execute(default(CommandSource), new object[] { x.Uri }));
    }

    private void LocateFileHandler(object sender, EventArgs e)
    {
      this.SelectedLocalFilesHandler(WindowsExplorer.OpenFileInExplorer);
    }

    private void OpenFileHandler(object sender, EventArgs e)
    {
      this.SelectedLocalFilesHandler(x => ProcessHelpers.StartProcess(x));
    }

    /// <summary>
    /// Unlike the single-row commands, opens the URL of every selected row.
    /// </summary>
    private void OpenUrlHandler(object sender, EventArgs e)
    {
      this.SelectedItemsHandler(x => ProcessHelpers.OpenUrl(x.Uri));
    }

    private void SelectedItemsHandler(Action<LinkInfo> itemHandler)
    {
      foreach (int rowIndex in this.ListView.SelectedIndices)
      {
        itemHandler(this.GetItem(rowIndex));
      }
    }

    private void ShowPropertiesHandler(object sender, EventArgs e)
    {
      this.SelectedItemHandler(WebCrawlerUiHelpers.ShowLinkInfoProperties);
    }

    /// <summary>
    /// Missing takes precedence over new or updated; a link that is neither keeps whatever
    /// ForeColor the row already has.
    /// </summary>
    private void UpdateForegroundColor(ListViewItem item, LinkInfo entry)
    {
      if (entry.IsMissing)
      {
        item.ForeColor = _missingItemColor;
      }
      else
      {
        if (entry.IsNewOrUpdated)
        {
          item.ForeColor = _newItemColor;
        }
      }
    }

    /// <summary>
    /// The image index is set only when a small image list exists and contains the key; otherwise
    /// the row's current icon is left unchanged.
    /// </summary>
    private void UpdateImageIndex(ListViewItem item, LinkInfo entry)
    {
      ImageList imageList;

      imageList = this.ListView.SmallImageList;

      if (imageList is not null)
      {
        ImageList.ImageCollection images;

        images = imageList.Images;

        if (images is not null)
        {
          string key;

          key = GetImageKey(entry);

          if (!string.IsNullOrEmpty(key))
          {
            int imageIndex;

            imageIndex = images.IndexOfKey(key);

            if (imageIndex != -1)
            {
              item.ImageIndex = imageIndex;
            }
          }
        }
      }
    }
    
    
    /// <summary>
    /// Uses the list's single SelectedIndex and beeps when nothing is selected, so commands routed
    /// here act on one link even when several rows are selected.
    /// </summary>
    private void SelectedItemHandler(Action<LinkInfo> copyDelegate)
    {
      LinkInfo selectedItem;

      int selectedRow = this.SelectedIndex;

      if (selectedRow != -1)
      {
        selectedItem = this.GetItem(selectedRow);

        copyDelegate(selectedItem);
      }
      else
      {
        System.Media.SystemSounds.Beep.Play();
      }
    }

    #endregion
  }
}
