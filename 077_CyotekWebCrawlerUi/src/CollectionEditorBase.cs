/*
 * Edits a list of items in a WinForms settings panel: a list view with add, delete, move up and
 * move down buttons, a header label, a help link and an embedded editor control supplied by a
 * subclass. Assigning Collection creates the embedded editor once and then rebuilds every row from
 * the list. Each row's Tag holds its item, and items that raise PropertyChanged are subscribed so
 * that their edits refresh the row. Two timers defer work: selection changes load the selected
 * item into the editor, and property changes refresh the edited row. The _isBuildingItem flag
 * makes the check and property handlers ignore notifications raised while rows are built or
 * repainted in code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using LinkLabel=Cyotek.Windows.Forms.LinkLabel;
using ListView=Cyotek.Windows.Forms.ListView;

namespace Cyotek.Web.Crawler.Ui
{
  [ToolboxItem(false)]
  public class CollectionEditorBase<TCollection, TItem> : BaseSettingsEditor
    where TCollection : class, IList<TItem>
    where TItem : class, new()
  {
    #region Constants

    protected const string ImageKeyDisabled = "Disabled";

    protected const string ImageKeyValid = "Valid";

    #endregion

    #region Fields

    /// <summary>
    /// Keys into the control's Events handler list, one static object per event, so handlers are
    /// stored under a shared key in each instance's own list.
    /// </summary>
    private static readonly object _collectionChangedEvent = new object();

    private static readonly object _imageListChangedEvent = new object();

    private static readonly object _itemCheckedChangedEvent = new object();

    private static readonly object _showCheckBoxesChangedEvent = new object();

    private TCollection _collection;

    private Control _editor;

    private string _helpText;

    private string _helpTopic;

    private ImageList _imageList;

    /// <summary>
    /// Item whose property change is waiting for the item-changed timer to refresh its row; null
    /// when nothing is pending.
    /// </summary>
    private TItem _inEditItem;

    private bool _showCheckBoxes;

    /// <summary>
    /// Set while code adds or repaints rows, so that ListViewItemChecked and ItemPropertyChanged
    /// ignore the notifications those steps raise.
    /// </summary>
    private bool _isBuildingItem;

    private IContainer _components;

    private Button _addButton;

    private Button _deleteButton;

    private Button _moveDownButton;

    private Button _moveUpButton;

    private ListView _listView;

    /// <summary>
    /// Restarted on every selection change, so a burst of selection events loads the editor and
    /// updates the buttons only once, when the timer ticks.
    /// </summary>
    private Timer _selectionChangedDelayTimer;

    private LinkLabel _helpLink;

    private Timer _itemChangedDelayTimer;

    private WrapLabel _headerLabel;

    #endregion

    #region Constructors

    protected CollectionEditorBase()
    {
      this.InitializeComponent();
      this.AutoBind = false;
      // Matches the list view's CheckBoxes = true from InitializeComponent and the
      // DefaultValue(true) on ShowCheckBoxes.
      _showCheckBoxes = true;
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler CollectionChanged
    {
      add => this.Events.AddHandler(_collectionChangedEvent, value);
      remove => this.Events.RemoveHandler(_collectionChangedEvent, value);
    }

    [Category("Property Changed")]
    public event EventHandler ImageListChanged
    {
      add => this.Events.AddHandler(_imageListChangedEvent, value);
      remove => this.Events.RemoveHandler(_imageListChangedEvent, value);
    }

    [Category("Action")]
    public event EventHandler<CollectionEditorItemCheckedEventArgs<TItem>> ItemChecked
    {
      add => this.Events.AddHandler(_itemCheckedChangedEvent, value);
      remove => this.Events.RemoveHandler(_itemCheckedChangedEvent, value);
    }

    [Category("Property Changed")]
    public event EventHandler ShowCheckBoxesChanged
    {
      add => this.Events.AddHandler(_showCheckBoxesChangedEvent, value);
      remove => this.Events.RemoveHandler(_showCheckBoxesChangedEvent, value);
    }

    #endregion

    #region Properties

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TCollection Collection
    {
      get => _collection;
      set
      {
        // Compares references, so assigning the same list again does not rebuild the rows. The
        // value must not be null, because the rebuild reads its Count.
        if (_collection != value)
        {
          _collection = value;

          this.OnCollectionChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string HelpText
    {
      get => _helpText;
      set
      {
        _helpText = value;

        // The link is shown only when this text is not blank; HelpTopic is read only when the link
        // is clicked.
        this.UpdateHelp();
      }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string HelpTopic
    {
      get => _helpTopic;
      set
      {
        _helpTopic = value;

        this.UpdateHelp();
      }
    }

    [Category("Appearance"),
     DefaultValue(null)]
    public ImageList ImageList
    {
      get => _imageList;
      set
      {
        if (_imageList != value)
        {
          _imageList = value;

          this.OnImageListChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TItem SelectedItem
    {
      get
      {
        ListViewItem item;
        TItem result;

        item = _listView.SelectedItem;
        // Null when no row is selected or when the row's Tag is not a TItem.
        result = item?.Tag as TItem;

        return result;
      }
      set
      {
        ListViewItem item;

        item = this.FindDisplayItem(value);
        _listView.SelectedItem = item;
      }
    }

    [Category("Behavior"),
     DefaultValue(true)]
    public virtual bool ShowCheckBoxes
    {
      get => _showCheckBoxes;
      set
      {
        if (_showCheckBoxes != value)
        {
          _showCheckBoxes = value;

          this.OnShowCheckBoxesChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(true),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
     EditorBrowsable(EditorBrowsableState.Always)]
    public override string Text
    {
      get => base.Text;
      set => base.Text = value;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Rows and items are linked only through the row's Tag, so the lookup uses the item instance
    /// itself.
    /// </summary>
    public ListViewItem FindDisplayItem(TItem item)
    {
      return _listView.FindItemWithTag(item);
    }

    /// <summary>
    /// Does nothing if the item has no row; otherwise repaints the row and marks the settings as
    /// changed.
    /// </summary>
    public void UpdateItem(TItem item)
    {
      ListViewItem displayItem;

      displayItem = this.FindDisplayItem(item);

      if (displayItem != null)
      {
        this.UpdateDisplayItem(displayItem, item);
        this.MarkChanged();
      }
    }

    /// <summary>
    /// Stops at the first invalid item and asks the user to confirm. The answer becomes the result,
    /// so the user can accept settings that contain invalid entries. The dialog title falls back to
    /// the product name when the control is not on a form.
    /// </summary>
    public override bool ValidateSettings()
    {
      bool result;

      result = base.ValidateSettings();

      if (result)
      {
        for (int i = 0; i < _collection.Count; i++)
        {
          if (!this.IsValid(_collection[i]))
          {
            result = MessageWindow.Confirm(WebCrawler.MessageInvalidHeaders, this.FindForm()?.Text ?? Application.ProductName);
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// The result is used without a null check in EnsureEmbeddedEditor, so a subclass must return a
    /// control.
    /// </summary>
    protected virtual Control CreateEmbeddedEditor()
    {
      return null;
    }

    protected override void Dispose(bool disposing)
    {
      // Unsubscribes from every row's item first, so that those items no longer hold this control
      // through their PropertyChanged handlers.
      if (disposing)
      {
        this.CleanupListView();

        if (_editor != null)
        {
          _editor.Parent.Controls.Remove(_editor);
          _editor.Dispose();
        }

        _components?.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Called from the selection timer with IsUpdating set, to load the selected item into the
    /// embedded editor.
    /// </summary>
    protected virtual void EditItem(TItem item)
    {
    }

    /// <summary>
    /// Called once, after the embedded editor is created and before the default image list is set
    /// up.
    /// </summary>
    protected virtual void InitializeListView(System.Windows.Forms.ListView control)
    {
    }

    /// <summary>
    /// Used both to colour rows and by ValidateSettings.
    /// </summary>
    protected virtual bool IsValid(TItem item)
    {
      return true;
    }

    protected virtual void OnCollectionChanged(EventArgs e)
    {
      // The editor must exist before the rows are rebuilt, because the rebuild ends in
      // UpdateButtons, which sets _editor.Enabled.
      this.EnsureEmbeddedEditor();
      this.OnCollectionChanged();

      EventHandler handler;

      handler = this.Events[_collectionChangedEvent] as EventHandler;

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnImageListChanged(EventArgs e)
    {
      _listView.SmallImageList = _imageList;

      EventHandler handler;

      handler = this.Events[_imageListChangedEvent] as EventHandler;

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnItemChecked(CollectionEditorItemCheckedEventArgs<TItem> e)
    {
      EventHandler<CollectionEditorItemCheckedEventArgs<TItem>> handler;

      handler = this.Events[_itemCheckedChangedEvent] as EventHandler<CollectionEditorItemCheckedEventArgs<TItem>>;

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      this.RepositionControls();
    }

    protected virtual void OnShowCheckBoxesChanged(EventArgs e)
    {
      _listView.CheckBoxes = _showCheckBoxes;

      EventHandler handler;

      handler = this.Events[_showCheckBoxesChangedEvent] as EventHandler;

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// The header shows the control's Text and is hidden when that text is empty; the layout is
    /// redone because the list's top depends on the header.
    /// </summary>
    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      if (_headerLabel != null)
      {
        _headerLabel.Text = this.Text;
        _headerLabel.Visible = !string.IsNullOrEmpty(this.Text);

        this.RepositionControls();
      }
    }

    /// <summary>
    /// Subclass hook that fills a row's text and image. It runs with _isBuildingItem set.
    /// </summary>
    protected virtual void UpdateItem(ListViewItem displayItem, TItem item)
    {
    }

    /// <summary>
    /// The new item goes to the end of both the collection and the list, and is then selected and
    /// scrolled into view.
    /// </summary>
    private void AddButton_Click(object sender, EventArgs e)
    {
      ListViewItem listItem;
      TItem item;

      item = new TItem();
      _collection.Add(item);
      listItem = this.BuildItem(item);
      this.MarkChanged();
      _listView.SelectedItem = listItem;
      listItem.EnsureVisible();
    }

    /// <summary>
    /// The item is subscribed before its row exists. Adding the row can raise ItemChecked for its
    /// initial state, and the flag keeps that from being treated as a user's check.
    /// </summary>
    private ListViewItem BuildItem(TItem item)
    {
      ListViewItem result;

      this.StartTrackingItem(item);

      result = _listView.GetNewItem();
      result.Tag = item;
      _isBuildingItem = true;
      _listView.Items.Add(result);
      _isBuildingItem = false;

      this.UpdateDisplayItem(result, item);

      return result;
    }

    private void StartTrackingItem(object item)
    {
      if (item is INotifyPropertyChanged itemWithChanged)
      {
        itemWithChanged.PropertyChanged += this.ItemPropertyChanged;
      }
    }

    /// <summary>
    /// Tags are copied out first, because removing rows changes SelectedItems and it cannot be
    /// enumerated while rows are removed.
    /// </summary>
    private void DeleteButton_Click(object sender, EventArgs e)
    {
      List<TItem> deleteItems;

      deleteItems = new List<TItem>();

      foreach (ListViewItem selectedItem in _listView.SelectedItems)
      {
        deleteItems.Add((TItem)selectedItem.Tag);
      }

      while (deleteItems.Count > 0)
      {
        TItem deleteItem;

        deleteItem = deleteItems[0];
        this.DeleteItem(deleteItem);
        deleteItems.RemoveAt(0);
      }
    }

    /// <summary>
    /// Removes the item from the collection, then its row if one is found, and marks the settings
    /// changed even when no row matched.
    /// </summary>
    private void DeleteItem(TItem item)
    {
      _collection.Remove(item);

      ListViewItem displayItem;

      displayItem = this.FindDisplayItem(item);

      if (displayItem != null)
      {
        _listView.Items.Remove(displayItem);
      }

      this.MarkChanged();
    }

    /// <summary>
    /// Unsubscribes the item of every row; the rows themselves are left for the caller to clear.
    /// </summary>
    private void CleanupListView()
    {
      ListView listView;

      listView = _listView;

      if (listView != null)
      {
        ListView.ListViewItemCollection items;

        items = listView.Items;

        for (int i = 0; i < items.Count; i++)
        {
          this.StopTrackingItem(items[i].Tag);
        }
      }
    }

    private void StopTrackingItem(object item)
    {
      if (item is INotifyPropertyChanged itemWithChanged)
      {
        itemWithChanged.PropertyChanged -= this.ItemPropertyChanged;
      }
    }

    /// <summary>
    /// ItemChecked handlers may veto a change by altering Checked. For example, if the user ticks a
    /// box and a handler sets Checked to false, the row is unticked again under the flag so that no
    /// second event is raised, and nothing is marked changed. Only an accepted change calls
    /// MarkChanged.
    /// </summary>
    private void ListViewItemChecked(object sender, ItemCheckedEventArgs e)
    {
      if (!_isBuildingItem)
      {
        TItem item;

        item = e.Item.Tag as TItem;

        if (item != null)
        {
          bool isChecked;
          CollectionEditorItemCheckedEventArgs<TItem> itemCheckedArgs;

          isChecked = e.Item.Checked;

          itemCheckedArgs = new CollectionEditorItemCheckedEventArgs<TItem>(item, isChecked);
          this.OnItemChecked(itemCheckedArgs);

          if (itemCheckedArgs.Checked != isChecked)
          {
            _isBuildingItem = true;
            e.Item.Checked = itemCheckedArgs.Checked;
            _isBuildingItem = false;
          }
          else
          {
            this.MarkChanged();
          }
        }
      }
    }

    /// <summary>
    /// Mirrors the drag in the collection, using the row's current index and the insertion index
    /// from the list view.
    /// </summary>
    private void ItemDrag(object sender, ListViewItemDragEventArgs e)
    {
      WebCrawlerUiHelpers.MoveItem(_collection, e.Item.Index, e.InsertionIndex);
    }

    private void ListViewSelectedIndexChanged(object sender, EventArgs e)
    {
      _selectionChangedDelayTimer.Restart();
    }

    /// <summary>
    /// Rebuilds every row while keeping the current selection.
    /// </summary>
    private void ListView_RequestReload(object sender, EventArgs e)
    {
      this.BuildItems(this.SelectedItem);
    }

    private void OnCollectionChanged()
    {
      // A new collection has no preselected item, so BuildItems falls back to selecting the first
      // row.
      this.BuildItems(default(TItem));
    }

    private void BuildItems(TItem selectedItem)
    {
      this.CleanupListView();

      _listView.BeginUpdate();
      _listView.Items.Clear();

      for (int i = 0; i < _collection.Count; i++)
      {
        TItem item;
        ListViewItem listItem;

        item = _collection[i];
        listItem = this.BuildItem(item);

        // Reference comparison, because TItem is a class.
        if (item == selectedItem)
        {
          _listView.SelectedItem = listItem;
        }
      }

      _listView.EndUpdate();

      // With no selection and at least one row, the first row is selected. Otherwise the buttons
      // are updated directly, for example to disable them all when the list is empty.
      if (_listView.SelectedIndex < 0 && _listView.Items.Count > 0)
      {
        _listView.SelectedIndex = 0;
      }
      else
      {
        this.UpdateButtons();
      }
    }

    private void MoveDownButton_Click(object sender, EventArgs e)
    {
      this.MoveItem(this.SelectedItem, 1);
    }

    /// <summary>
    /// Direction is -1 for up and +1 for down. For example, an item at index 1 moving up gets
    /// destination 0: it is removed and reinserted at 0. A destination outside 0 to Count-1, as
    /// checked by Between, only beeps.
    /// </summary>
    private void MoveItem(TItem item, int direction)
    {
      int sourceIndex;

      sourceIndex = _collection.IndexOf(item);

      int destinationIndex;

      destinationIndex = sourceIndex + direction;

      if (destinationIndex.Between(0, _collection.Count - 1))
      {
        _collection.RemoveAt(sourceIndex);
        _collection.Insert(destinationIndex, item);

        // Rows are moved only when the list is unsorted, since sorting decides row order
        // otherwise. The row's index is looked up separately from the collection index.
        if (this._listView.SortOrder == SortOrder.None)
        {
          ListViewItem displayItem;
          ListView.ListViewItemCollection displayItems;

          displayItem = this.FindDisplayItem(item);
          displayItems = _listView.Items;

          sourceIndex = displayItems.IndexOf(displayItem);
          destinationIndex = sourceIndex + direction;

          if (destinationIndex.Between(0, displayItems.Count - 1))
          {
            displayItems.RemoveAt(sourceIndex);
            displayItems.Insert(destinationIndex, displayItem);
          }
          else
          {
            SystemSounds.Beep.Play();
          }
        }

        this.MarkChanged();
        this.UpdateButtons();
      }
      else
      {
        SystemSounds.Beep.Play();
      }
    }

    private void MoveUpButton_Click(object sender, EventArgs e)
    {
      this.MoveItem(this.SelectedItem, -1);
    }

    /// <summary>
    /// Runs only once, when no editor exists yet. The editor takes the help link's tab index and
    /// the link moves one later, so tabbing reaches the editor before the link.
    /// </summary>
    private void EnsureEmbeddedEditor()
    {
      Control oldEmbeddedEditor;

      oldEmbeddedEditor = _editor;

      if (oldEmbeddedEditor == null)
      {
        _editor = this.CreateEmbeddedEditor();

        _editor.Enabled = false;
        _editor.TabIndex = _helpLink.TabIndex;
        _helpLink.TabIndex++;

        this.Controls.Add(_editor);
        this.RepositionControls();

        this.InitializeListView(_listView);
        this.InitializeImageList();
      }
    }

    private void HelpLink_Click(object sender, EventArgs e)
    {
      if (!string.IsNullOrWhiteSpace(_helpTopic))
      {
        Cyotek.HelpSystem.ShowTopic(this, _helpTopic);
      }
    }

    /// <summary>
    /// A default image list is built only when none has been assigned. Assigning it through the
    /// property passes it to the list view's SmallImageList.
    /// </summary>
    private void InitializeImageList()
    {
      ImageList imageList;
      ImageList oldImageList;

      oldImageList = _imageList;

      if (oldImageList == null)
      {
        imageList = new ImageList
                      {
                        ImageSize = new Size(16, 16),
                        ColorDepth = ColorDepth.Depth32Bit,
                      };
        ResourceHelpers.FillImageList(imageList);
        this.ImageList = imageList;
      }
    }

    private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!_isBuildingItem)
      {
        TItem item;

        item = (TItem)sender;

        if (item != null)
        {
          // A pending change to another item is flushed at once so that its row is not left stale.
          // For example, if A changes and then B changes before the tick, A's row is repainted now
          // and B waits for the timer.
          if (_inEditItem != null && _inEditItem != item)
          {
            this.UpdateItem(_inEditItem);
          }

          _inEditItem = item;

          _itemChangedDelayTimer.Restart();
        }
      }
    }

    private void UpdateDisplayItem(ListViewItem displayItem, TItem item)
    {
      _isBuildingItem = true;

      this.UpdateItem(displayItem, item);

      // Valid rows keep whatever image the subclass set. Invalid rows are drawn in red with a
      // warning image.
      if (this.IsValid(item))
      {
        displayItem.ForeColor = SystemColors.WindowText;
      }
      else
      {
        displayItem.ForeColor = Color.Firebrick;
        displayItem.ImageKey = nameof(Icons.warning_sign_small);
      }

      _isBuildingItem = false;
    }

    private void RepositionControls()
    {
      try
      {
        Size size;

        size = this.ClientSize;

        int width;

        // List width is the client width less the button column. For example, 450 less a 75-wide
        // button and margins of 3 and 3 gives 369.
        width = size.Width - (_addButton.Width + _addButton.Margin.Left + _listView.Margin.Right);

        int top;

        if (!string.IsNullOrEmpty(this.Text))
        {
          top = _headerLabel.Bottom + _headerLabel.Margin.Bottom + _listView.Margin.Top;
        }
        else
        {
          top = 0;
        }

        this._listView.Top = top;
        _listView.Width = width;

        _addButton.Top = top;

        // The buttons are stacked below the add button, each separated from the one above by
        // margins.
        _deleteButton.Top = _addButton.Bottom + _addButton.Margin.Bottom + _deleteButton.Margin.Top;
        _moveUpButton.Top = _deleteButton.Bottom + _moveUpButton.Margin.Bottom + _moveUpButton.Margin.Top;
        _moveDownButton.Top = _moveUpButton.Bottom + _moveDownButton.Margin.Bottom + _moveDownButton.Margin.Top;

        _helpLink.Top = size.Height - _helpLink.Height;

        if (_editor != null)
        {
          // The editor keeps its own height and spans the full width just above the help link; the
          // list then fills the space down to the editor.
          _editor.SetBounds(0, _helpLink.Top - (_helpLink.Margin.Top + _editor.Height), size.Width, 0, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);
          _listView.Height = _editor.Top - (_listView.Top + _listView.Margin.Bottom + _editor.Margin.Bottom);
        }
      }
      catch
      {
      }
    }

    private void SelectionChangedDelayTimerTick(object sender, EventArgs e)
    {
      Timer timer;

      timer = _selectionChangedDelayTimer;

      timer.Stop();

      TItem selectedItem;

      selectedItem = this.SelectedItem;

      if (selectedItem != null)
      {
        // EditItem runs with IsUpdating set, and the buttons are updated even when nothing is
        // selected.
        this.IsUpdating = true;
        this.EditItem(selectedItem);
        this.IsUpdating = false;
      }

      this.UpdateButtons();
    }

    private void ItemChangedDelayTimerTick(object sender, EventArgs e)
    {
      _itemChangedDelayTimer.Stop();

      // Repaints the pending item's row, then clears the pending item.
      this.UpdateItem(_inEditItem);
      _inEditItem = default(TItem);
    }

    private void UpdateHelp()
    {
      if (string.IsNullOrWhiteSpace(_helpText))
      {
        _helpLink.Visible = false;
      }
      else
      {
        _helpLink.Text = _helpText;
        _helpLink.Visible = true;
      }
    }

    private void UpdateButtons()
    {
      bool hasCollection;
      bool hasSelectedItem;
      bool hasPrevious;
      bool hasNext;

      hasCollection = _collection != null;
      // Positions come from the collection. For example, with 3 items and the last one selected,
      // index 2 enables Move Up but not Move Down.
      hasSelectedItem = hasCollection ? _listView.SelectedIndices.Count != 0 : false;
      hasPrevious = hasNext = false;

      if (hasSelectedItem)
      {
        int index;

        index = _collection.IndexOf(SelectedItem);
        hasPrevious = index > 0;
        hasNext = index >= 0 && index < _collection.Count - 1;
      }

      // The embedded editor is enabled only while a row is selected.
      _editor.Enabled = hasSelectedItem;

      _deleteButton.Enabled = hasSelectedItem;
      _moveDownButton.Enabled = hasNext;
      _moveUpButton.Enabled = hasPrevious;
    }

    /// <summary>
    /// Builds the child controls and wires their events. The designer positions and sizes set here
    /// are later overridden by RepositionControls.
    /// </summary>
    private void InitializeComponent()
    {
      _components = new Container();
      _addButton = new Button();
      _deleteButton = new Button();
      _listView = new ListView();
      _moveDownButton = new Button();
      _moveUpButton = new Button();
      _selectionChangedDelayTimer = new Timer(_components);
      _helpLink = new LinkLabel();
      _itemChangedDelayTimer = new Timer(_components);
      _headerLabel = new WrapLabel();
      this.SuspendLayout();

      _addButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      _addButton.Location = new Point(375, 16);
      _addButton.Name = "_addButton";
      _addButton.Size = new Size(75, 23);
      _addButton.TabIndex = 2;
      _addButton.Text = Properties.Resources.Localized_Button_Add;
      _addButton.UseVisualStyleBackColor = true;
      _addButton.Click += this.AddButton_Click;

      _deleteButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      _deleteButton.Location = new Point(375, 45);
      _deleteButton.Name = "_deleteButton";
      _deleteButton.Size = new Size(75, 23);
      _deleteButton.TabIndex = 3;
      _deleteButton.Text = Properties.Resources.Localized_Button_Delete;
      _deleteButton.UseVisualStyleBackColor = true;
      _deleteButton.Click += this.DeleteButton_Click;

      _listView.AllowDrop = true;
      _listView.AllowRowReorder = true;
      _listView.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      _listView.CheckBoxes = true;
      _listView.DisableItemCheckOnDoubleClick = true;
      _listView.FullRowSelect = true;
      _listView.HideSelection = false;
      _listView.Location = new Point(0, 16);
      _listView.Name = "_listView";
      _listView.Size = new Size(369, 147);
      _listView.TabIndex = 1;
      _listView.UseCompatibleStateImageBehavior = false;
      _listView.View = View.Details;
      _listView.RowDrag += this.ItemDrag;
      _listView.RequestReload += ListView_RequestReload;
      _listView.ItemChecked += this.ListViewItemChecked;
      _listView.SelectedIndexChanged += this.ListViewSelectedIndexChanged;

      _moveDownButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      _moveDownButton.Enabled = false;
      _moveDownButton.Location = new Point(375, 112);
      _moveDownButton.Name = "_moveDownButton";
      _moveDownButton.Size = new Size(75, 23);
      _moveDownButton.TabIndex = 5;
      _moveDownButton.Text = Properties.Resources.Localized_Button_MoveDown;
      _moveDownButton.UseVisualStyleBackColor = true;
      _moveDownButton.Click += this.MoveDownButton_Click;

      _moveUpButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      _moveUpButton.Enabled = false;
      _moveUpButton.Location = new Point(375, 83);
      _moveUpButton.Margin = new Padding(3, 12, 3, 3);
      _moveUpButton.Name = "_moveUpButton";
      _moveUpButton.Size = new Size(75, 23);
      _moveUpButton.TabIndex = 4;
      _moveUpButton.Text = Properties.Resources.Localized_Button_MoveUp;
      _moveUpButton.UseVisualStyleBackColor = true;
      _moveUpButton.Click += this.MoveUpButton_Click;

      _selectionChangedDelayTimer.Tick += this.SelectionChangedDelayTimerTick;

      _helpLink.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      _helpLink.Location = new Point(0, 449);
      _helpLink.Margin = new Padding(3, 12, 3, 0);
      _helpLink.Name = "_helpLink";
      _helpLink.Size = new Size(67, 14);
      _helpLink.TabIndex = 6;
      _helpLink.Text = "_helpLink";
      _helpLink.Visible = false;
      _helpLink.Click += this.HelpLink_Click;

      _itemChangedDelayTimer.Tick += this.ItemChangedDelayTimerTick;

      _headerLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      _headerLabel.Location = new Point(-3, 0);
      _headerLabel.Name = "_headerLabel";
      _headerLabel.Size = new Size(372, 13);
      _headerLabel.TabIndex = 0;
      _headerLabel.Visible = false;

      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      AutoScroll = false;
      this.Controls.Add(_headerLabel);
      this.Controls.Add(_moveDownButton);
      this.Controls.Add(_addButton);
      this.Controls.Add(_moveUpButton);
      this.Controls.Add(_deleteButton);
      this.Controls.Add(_helpLink);
      this.Controls.Add(_listView);
      this.Name = "CollectionEditorBase";
      this.Size = new Size(450, 463);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
