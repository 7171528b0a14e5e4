/*
 * A toolstrip combo box that acts as a command-bar item and draws its own entries. The constructor
 * switches the inner ComboBox to owner-draw and routes its DrawItem to an IListControlRenderer,
 * created on first use. It also forwards the ComboBox key events to the item's own key events. A
 * separate command-item collection is kept in step with the native Items list by handlers that
 * mirror add, remove and clear on the owning toolstrip's UI thread. SelectedItem and SelectedIndex
 * update each other. State and behavior changes call ToolStripItemExtensions helpers before
 * raising their events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  internal class CommandBarComboBox : ToolStripComboBox, IComboBoxCommandBarItem, ISizableCommandBarItem, ICommandBarItem, IApplicationComponent, IVisualComponent, ICommandBarItemsHost, IFocusableCommandBarItem, Cyotek.Windows.Forms.IListControl
  {
    #region Constants

    /// <summary>
    /// Keys into the component's Events list. Each event below stores and fetches its handlers
    /// under one of these, so each key must stay unique per event.
    /// </summary>
    private static readonly object EventKeyDown = new object();

    private static readonly object EventKeyPress = new object();

    private static readonly object EventKeyUp = new object();

    private static readonly object EventBehaviorOptionsChanged = new object();

    private static readonly object EventStateChanged = new object();

    #endregion

    #region Fields

    private VisualComponentBehavior _behaviorOptions;

    private ICommand _command;

    private CommandToolStripComboBoxDropDownItemCollection _items;

    private IListControlRenderer _listControlRenderer;

    private ICommandBarItem _owner;

    private ICommandBarItem _selectedItem;

    private bool _spring;

    private VisualComponentState _state;

    private ToolStripItemCommandStateHandler _updateHelper;

    #endregion

    #region Constructors

    public CommandBarComboBox()
    {
      // Owner-draw mode is what makes the inner ComboBox raise DrawItem; without it
      // ComboBox_DrawItem never runs. DropDownList starts the item as non-editable, and the left
      // padding of 2 later becomes the text offset when drawing.
      FullRowSelect = false;
      HighlightBackColor = SystemColors.Highlight;
      HighlightForeColor = SystemColors.HighlightText;
      HotTrackColor = SystemColors.Highlight;
      DropDownStyle = ComboBoxStyle.DropDownList;
      Padding = new Padding(2, 0, 2, 0);
      ComboBox.DrawMode = DrawMode.OwnerDrawFixed;
      ComboBox.DrawItem += ComboBox_DrawItem;
      ComboBox.KeyPress += ComboBox_KeyPress;
      ComboBox.KeyDown += ComboBox_KeyDown;
      ComboBox.KeyUp += ComboBox_KeyUp;
    }

    #endregion

    #region Event Handlers

    [Category("Keyboard")]
    event EventHandler<KeyEventArgs> IFocusableCommandBarItem.KeyDown
    {
      add { Events.AddHandler(EventKeyDown, value); }
      remove { Events.RemoveHandler(EventKeyDown, value); }
    }

    [Category("Keyboard")]
    event EventHandler<KeyPressEventArgs> IFocusableCommandBarItem.KeyPress
    {
      add { Events.AddHandler(EventKeyPress, value); }
      remove { Events.RemoveHandler(EventKeyPress, value); }
    }

    [Category("Keyboard")]
    event EventHandler<KeyEventArgs> IFocusableCommandBarItem.KeyUp
    {
      add { Events.AddHandler(EventKeyUp, value); }
      remove { Events.RemoveHandler(EventKeyUp, value); }
    }

    protected virtual void RaiseKeyDown(KeyEventArgs e)
    {
      // The cast fails at runtime if a handler of another delegate type was ever stored under this
      // key.
      var handler = (EventHandler<KeyEventArgs>)Events[EventKeyDown];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void RaiseKeyPress(KeyPressEventArgs e)
    {
      var handler = (EventHandler<KeyPressEventArgs>)Events[EventKeyPress];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void RaiseKeyUp(KeyEventArgs e)
    {
      var handler = (EventHandler<KeyEventArgs>)Events[EventKeyUp];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    private void ComboBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      // Copies only the key data into a new args object. After the handlers run, Handled and
      // SuppressKeyPress are written back so the ComboBox honours them.
      var args = new KeyEventArgs(e.KeyData);

      RaiseKeyDown(args);

      e.Handled = args.Handled;
      e.SuppressKeyPress = args.SuppressKeyPress;
    }

    private void ComboBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
      var args = new KeyPressEventArgs(e.KeyChar);

      RaiseKeyPress(args);

      e.Handled = args.Handled;
    }

    private void ComboBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      var args = new KeyEventArgs(e.KeyData);

      RaiseKeyUp(args);

      e.Handled = args.Handled;
      e.SuppressKeyPress = args.SuppressKeyPress;
    }

    #endregion

    #region Public Events

    [Category("Property Changed")]
    public event EventHandler BehaviorOptionsChanged
    {
      add { Events.AddHandler(EventBehaviorOptionsChanged, value); }
      remove { Events.RemoveHandler(EventBehaviorOptionsChanged, value); }
    }

    [Category("Property Changed")]
    public event EventHandler StateChanged
    {
      add { Events.AddHandler(EventStateChanged, value); }
      remove { Events.RemoveHandler(EventStateChanged, value); }
    }

    #endregion

    #region Explicit Interface Events

    event EventHandler IVisualComponent.CheckedChanged
    {
      // This item does not support checked-changed notification, so subscribing or unsubscribing
      // always throws.
      add { throw new NotSupportedException(); }
      remove { throw new NotSupportedException(); }
    }

    #endregion

    #region Public Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IApplication Application { get; set; }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Description { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether items should be drawn with full row selection.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool FullRowSelect { get; set; }

    /// <summary>
    /// Gets or sets the color used to highlight the background of items when an item is selected.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Color HighlightBackColor { get; set; }

    /// <summary>
    /// Gets or sets the color used to highlight the foreground of items when an item is selected.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color HighlightForeColor { get; set; }

    /// <summary>
    /// Gets or sets the hot track color.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color HotTrackColor { get; set; }

    /// <summary>
    /// Gets or sets the image list.
    /// </summary>
    /// <value>The image list.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ImageList ImageList { get; set; }

    /// <summary>
    /// Gets or sets the list control renderer.
    /// </summary>
    /// <value>The list control renderer.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual IListControlRenderer Renderer
    {
      get { return _listControlRenderer; }
      set
      {
        _listControlRenderer = value;

        // A null renderer is stored without binding. GetDefaultListControlRenderer then replaces
        // it with the default on the next draw.
        if (value != null)
        {
          value.Bind(this);
        }
      }
    }

    #endregion

    #region Explicit Interface Properties

    [Browsable(false)]
    public CommandBarItemType Type
    {
      get { return CommandBarItemType.ComboBox; }
    }

    char IVisualComponent.Accelerator
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    VisualComponentBehavior IVisualComponent.BehaviorOptions
    {
      get { return BehaviorOptions; }
      set { BehaviorOptions = value; }
    }

    bool IVisualComponent.Checked
    {
      // Checked is read from the Checked flag in State, but it cannot be set directly here.
      get { return (State & VisualComponentState.Checked) != 0; }
      set { throw new NotSupportedException(); }
    }

    Rectangle Cyotek.Windows.Forms.IListControl.ClientRectangle
    {
      // Returns the item's Bounds, not an origin-based rectangle, so renderers get the item's
      // position within its toolstrip.
      get { return Bounds; }
    }

    Size Cyotek.Windows.Forms.IListControl.ClientSize
    {
      get { return Size; }
    }

    ICommand ICommandBarItem.Command
    {
      get { return CurrentCommand; }
      set { CurrentCommand = value; }
    }

    int Cyotek.Windows.Forms.IListControl.DefaultItemHeight
    {
      // Fixed owner-draw rows are reported as tall as the whole item.
      get { return Size.Height; }
      set { throw new NotSupportedException(); }
    }

    CommandBarItemDisplayStyle ICommandBarItem.DisplayStyle
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    bool IComboBoxCommandBarItem.Editable
    {
      // Only DropDown counts as editable. Setting false chooses DropDownList, never Simple.
      get { return DropDownStyle == ComboBoxStyle.DropDown; }
      set { DropDownStyle = (value ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList); }
    }

    string ICommandBarItem.GroupName
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    int ISizableCommandBarItem.Height
    {
      get { return Height; }
      set
      {
        // A spring item sizes itself in GetPreferredSize, so explicit heights are ignored while
        // spring is on. Otherwise AutoSize is turned off so the new height is not recalculated
        // away.
        if (!_spring)
        {
          AutoSize = false;
          Height = value;
        }
      }
    }

    bool Cyotek.Windows.Forms.IListControl.HideSelection
    {
      get { return true; }
    }

    bool Cyotek.Windows.Forms.IListControl.IsDroppedDown
    {
      get { return DroppedDown; }
    }

    ICommandBarItems ICommandBarItemsHost.Items
    {
      get
      {
        // Creation goes through the setter rather than assigning _items, so the mirroring handlers
        // get attached to the new collection.
        if (_items == null)
        {
          ((ICommandBarItemsHost)this).Items = new CommandToolStripComboBoxDropDownItemCollection();
        }

        return _items;
      }
      set
      {
        // Detaches the handlers from the previous collection so its later changes no longer touch
        // the native list. A value that is not a CommandToolStripComboBoxDropDownItemCollection
        // makes the cast below throw InvalidCastException.
        CommandToolStripComboBoxDropDownItemCollection ov = _items;

        if (ov != null)
        {
          ov.ItemAdded -= Items_ItemAdded;
          ov.ItemRemoved -= Items_ItemRemoved;
          ov.ItemsCleared -= Items_ItemsCleared;
        }

        _items = (CommandToolStripComboBoxDropDownItemCollection)value;


        if (_items != null)
        {
          _items.ItemAdded += Items_ItemAdded;
          _items.ItemRemoved += Items_ItemRemoved;
          _items.ItemsCleared += Items_ItemsCleared;
        }
      }
    }

    System.Collections.IList Cyotek.Windows.Forms.IListControl.Items
    {
      // Renderers see the native ComboBox item list, not the command collection.
      get { return Items; }
    }

    string IVisualComponent.LargeImageName
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    ICommandBarItem ICommandBarItem.Owner
    {
      get { return _owner; }
      set { _owner = value; }
    }

    ICommandBarItem IComboBoxCommandBarItem.SelectedItem
    {
      get { return _selectedItem; }
      set
      {
        ICommandBarItem oldItem = _selectedItem;

        // The equality check ends the loop with OnSelectedIndexChanged. Setting SelectedIndex
        // calls back into this setter with _items at that index, which is the same item, so
        // nothing further happens. A null item clears the selection with index -1.
        if (oldItem != value)
        {
          _selectedItem = value;

          SelectedIndex = (_selectedItem != null) ? _items.IndexOf(_selectedItem) : -1;
        }
      }
    }

    Keys IVisualComponent.ShortcutKeys
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    Image IVisualComponent.SmallImage
    {
      get { return Image; }
      set { Image = value; }
    }

    string IVisualComponent.SmallImageName
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    bool ISizableCommandBarItem.Spring
    {
      get { return _spring; }
      set { _spring = value; }
    }

    VisualComponentState IVisualComponent.State
    {
      get { return State; }
      set { State = value; }
    }

    int ISizableCommandBarItem.Width
    {
      get { return Width; }
      set
      {
        // Same rule as Height: ignored while spring is on, otherwise AutoSize is turned off so the
        // width sticks.
        if (!_spring)
        {
          AutoSize = false;
          Width = value;
        }
      }
    }

    bool Cyotek.Windows.Forms.IListControl.WordWrap
    {
      get { return false; }
    }

    #endregion

    #region Protected Properties

    protected virtual VisualComponentBehavior BehaviorOptions
    {
      get { return _behaviorOptions; }
      set
      {
        // Event and ApplyBehaviorOptions run only on a real change. Assigning the same flags again
        // does nothing.
        VisualComponentBehavior oldValue = BehaviorOptions;

        if (oldValue != value)
        {
          _behaviorOptions = value;

          RaiseBehaviorOptionsChanged(EventArgs.Empty);
        }
      }
    }

    protected ICommand CurrentCommand
    {
      get { return _command; }
      set
      {
        // The handler is cleared first so a command that is not auto-bind leaves no handler tied
        // to the earlier command.
        _updateHelper = null;
        _command = value;

        // Only auto-bind commands get a ToolStripItemCommandStateHandler linking the command to
        // this item.
        if (AutoBindExtensions.IsAutoBindCommand(value))
        {
          _updateHelper = new ToolStripItemCommandStateHandler(this, value);
        }
      }
    }

    protected virtual VisualComponentState State
    {
      get { return _state; }
      set
      {
        VisualComponentState oldValue = State;

        if (oldValue != value)
        {
          _state = value;

          RaiseStateChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Public Methods

    public override Size GetPreferredSize(Size constrainingSize)
    {
      // With spring on, the base preferred size and DefaultSize are passed to ComputeItemWidth for
      // the final size. Otherwise the base size is used unchanged.
      return (_spring ? ToolStripItemExtensions.ComputeItemWidth(this, base.GetPreferredSize(constrainingSize), DefaultSize) : base.GetPreferredSize(constrainingSize));
    }

    #endregion

    #region Explicit Interface Methods

    void IVisualComponent.Attach(CommandBarItemType type, object nativeInstance)
    {
      // Both arguments are ignored. Attaching only runs the state and behavior helpers against
      // this item.
      ToolStripItemExtensions.ExtractState(this);
      ToolStripItemExtensions.ApplyBehaviorOptions(this);
    }

    void IVisualComponent.OnShow(object nativeInstance)
    {
      // do nothing
    }

    #endregion

    #region Overridden Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The command state handler is released only on explicit disposal, not from a finalizer
        // path.
        if (_updateHelper != null)
        {
          _updateHelper.Dispose();
          _updateHelper = null;
        }
      }

      base.Dispose(disposing);
    }

    protected virtual IListControlRenderer GetDefaultListControlRenderer()
    {
      // Assigning through Renderer means the default renderer also gets Bind(this) before its
      // first use.
      if (Renderer == null)
      {
        Renderer = ListControlRenderer.DefaultRenderer;
      }

      return Renderer;
    }

    protected override void OnAvailableChanged(EventArgs e)
    {
      base.OnAvailableChanged(e);

      // Runs after the base has raised AvailableChanged, passing this item to ExtractState.
      // Enabled and Visible changes below do the same.
      ToolStripItemExtensions.ExtractState(this);
    }

    protected virtual void RaiseBehaviorOptionsChanged(EventArgs e)
    {
      // ApplyBehaviorOptions runs before the handlers, so subscribers see the item already
      // updated.
      ToolStripItemExtensions.ApplyBehaviorOptions(this);
      
      var handler = (EventHandler)Events[EventBehaviorOptionsChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
      base.OnEnabledChanged(e);

      ToolStripItemExtensions.ExtractState(this);
    }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
      ((IComboBoxCommandBarItem)this).SelectedItem = (SelectedIndex != -1) ? _items[SelectedIndex] : null;

      base.OnSelectedIndexChanged(e);
    }

    protected virtual void RaiseStateChanged(EventArgs e)
    {
      // ApplyState runs before handlers on every call, including calls from OnTextChanged where
      // State itself has not changed.
      ToolStripItemExtensions.ApplyState(this);

      var handler = (EventHandler)Events[EventStateChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      // A text change does not alter State, but it still re-runs ApplyState and raises
      // StateChanged.
      RaiseStateChanged(e);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged(e);

      ToolStripItemExtensions.ExtractState(this);
    }

    #endregion

    private void ComboBox_DrawItem(object sender, DrawItemEventArgs e)
    {
      // Created on the first draw if no renderer was set.
      IListControlRenderer renderer = GetDefaultListControlRenderer();
      ImageComboItem item;
      ListControlDrawItemEventArgs args;

      // A negative index is the ComboBox drawing with no current entry, so the item's Text is
      // drawn instead.
      if (e.Index < 0)
      {
        // Items here is the native ComboBox list, not the command collection. Command drop-down
        // items are drawn with their text only, ImageComboItem entries are used as stored, and any
        // other object falls back to ToString.
        item = new ImageComboItem(Text);
      }
      else if (Items[e.Index] is CommandToolStripComboBoxDropDownItem)
      {
        CommandToolStripComboBoxDropDownItem ddi;

        ddi = (CommandToolStripComboBoxDropDownItem)Items[e.Index];
        item = new ImageComboItem
        {
          Text = ddi.Text
        };
      }
      else if (Items[e.Index] as ImageComboItem != null)
      {
        item = (ImageComboItem)Items[e.Index];
      }
      else
      {
        item = new ImageComboItem(Items[e.Index].ToString());
      }

      // The image is looked up in ImageList through the item. Offset takes the left padding, 2 by
      // default. Background, image and text are then drawn in that order so the text sits on top.
      args = new ListControlDrawItemEventArgs(e, item)
      {
        Image = item.GetImage(ImageList),
        Offset = Padding.Left,
      };
      renderer.DrawItemBackground(this, args);
      renderer.DrawItemImage(this, args);
      renderer.DrawItemText(this, args);
    }

    private void Items_ItemAdded(object sender, CollectionEventArgs<ICommandBarItem> e)
    {
      // check invoke required
      if (!this.Owner.InvokeRequired)
      {
      // Inserts at the index the new item holds in the command collection, keeping both lists
      // position-aligned, e.g. a command item at index 2 lands at native index 2.
      Items.Insert(_items.IndexOf(e.Item), e.Item);
      }
      else
      {
        // if we are not running on the UI thread of the owning form, just invoke this method instead
        this.Owner.Invoke(new EventHandler<CollectionEventArgs<ICommandBarItem>>(Items_ItemAdded), new object[] { sender, e });
      }
    }

    private void Items_ItemRemoved(object sender, CollectionEventArgs<ICommandBarItem> e)
    {
      // check invoke required
      if (!this.Owner.InvokeRequired)
      {
      // The index comes from the command collection when this handler runs. The native entry at
      // that index is removed to keep the two lists aligned.
      Items.RemoveAt(_items.IndexOf(e.Item));
      }
      else
      {
      // if we are not running on the UI thread of the owning form, just invoke this method instead
        this.Owner.Invoke(new EventHandler<CollectionEventArgs<ICommandBarItem>>(Items_ItemRemoved), new object[] { sender, e });
      }
    }

    private void Items_ItemsCleared(object sender, CollectionEventArgs<ICommandBarItem> e)
    {
      // check invoke required
      if (!this.Owner.InvokeRequired)
      {
        // Clears only the native list. The command collection itself raised the event.
        Items.Clear();
      }
      else
      {
        // if we are not running on the UI thread of the owning form, just invoke this method instead
        this.Owner.Invoke(new EventHandler<CollectionEventArgs<ICommandBarItem>>(Items_ItemsCleared), new object[] { sender, e });
      }
    }
  }
}
