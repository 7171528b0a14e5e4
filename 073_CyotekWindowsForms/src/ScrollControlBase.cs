using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

#pragma warning disable SA1200

namespace Cyotek.Windows.Forms
{
  [DefaultProperty(nameof(BorderStyle))]
  [DefaultEvent(nameof(SelectedIndexChanged))]
  public class ScrollControlBase : Control, IScrollHost
  {
    #region Constants

    private const int InvalidIndex = -1;

    private const int WS_BORDER = 0x00800000;

    private const int WS_EX_CLIENTEDGE = 0x00000200;

    private static readonly object _eventBorderStyleChanged = new object();

    private static readonly object _eventColumnsChanged = new object();

    private static readonly object _eventHotIndexChanged = new object();

    private static readonly object _eventInnerMarginChanged = new object();

    private static readonly object _eventItemActivate = new object();

    private static readonly object _eventMultiSelectChanged = new object();

    private static readonly object _eventOrientationChanged = new object();

    private static readonly object _eventSelectedIndexChanged = new object();

    private static readonly object _eventTopItemChanged = new object();

    private static readonly object _eventAllowDragChanged = new object();

    #endregion

    #region Instance Fields

    private bool _allowDrag;

    private Cursor _dragCursor;

    private int _dragIndex = -1;

    private Point _dragOrigin;

    private Point _dropLocation;

    private BorderStyle _borderStyle = BorderStyle.None;

    private int _columns;

    private int _overspill;

    private bool _fixedSize;

    private int _hotIndex = -1;

    private Size _innerMargin;

    private bool _isDragging;

    private int _itemCount;

    private int _itemsPerColumn;

    private int _itemsPerRow;

    private Size _itemSize;

    private int _maximumVisibleRows;

    private bool _multiSelect;

    private Orientation _orientation = Orientation.Vertical;

    private int _selectedIndex = -1;

    private SelectedIndexCollection _selectedIndicies;

    private LinkLabelDragTracker _selectionTracker;

    private ScrollBar _scrollBar;

    private int _selectedIndexOld;

    private int _topItem;

    private int _visibleRows;

    private readonly SelectionController _keyHandlerCore;

    private int _paintingUpdateCount;

    #endregion

    #region Constructors

    /// <summary>
    /// The message filter is enabled only on Windows NT versions below 10. The check runs once per
    /// process, in the static constructor.
    /// </summary>
    static ScrollControlBase()
    {
      OperatingSystem os;

      os = Environment.OSVersion;

      if (os.Platform == PlatformID.Win32NT && os.Version.Major < 10)
      {
        ControlMessageFilter<ScrollControlBase>.Enabled = true;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ScrollControlBase"/> class.
    /// </summary>
    public ScrollControlBase()
    {
      // ResizeRedraw repaints everything on resize, because the item sizes may be derived from the
      // client size.
      this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
      this.DoubleBuffered = true;
      // The default item height of 13 lets UpdateView compute a layout before a derived control
      // sets a size.
      _itemSize = new Size(0, 13);
      _columns = 1;
      _keyHandlerCore = new SelectionController(this);
      // The scroll bar must exist before the first layout, because EnsureVisible and
      // GetCellLocation read its value without a null check.
      this.CreateScrollBar();
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler AllowDragChanged
    {
      add { this.Events.AddHandler(_eventAllowDragChanged, value); }
      remove { this.Events.RemoveHandler(_eventAllowDragChanged, value); }
    }

    [Category("Property Changed")]
    public event EventHandler BorderStyleChanged
    {
      add { this.Events.AddHandler(_eventBorderStyleChanged, value); }
      remove { this.Events.RemoveHandler(_eventBorderStyleChanged, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ColumnsChanged
    {
      add { this.Events.AddHandler(_eventColumnsChanged, value); }
      remove { this.Events.RemoveHandler(_eventColumnsChanged, value); }
    }

    [Category("Property Changed")]
    public event EventHandler HotIndexChanged
    {
      add { this.Events.AddHandler(_eventHotIndexChanged, value); }
      remove { this.Events.RemoveHandler(_eventHotIndexChanged, value); }
    }

    [Category("Property Changed")]
    public event EventHandler InnerMarginChanged
    {
      add { this.Events.AddHandler(_eventInnerMarginChanged, value); }
      remove { this.Events.RemoveHandler(_eventInnerMarginChanged, value); }
    }

    [Category("Action")]
    public event EventHandler ItemActivate
    {
      add { this.Events.AddHandler(_eventItemActivate, value); }
      remove { this.Events.RemoveHandler(_eventItemActivate, value); }
    }

    [Category("Property Changed")]
    public event EventHandler MultiSelectChanged
    {
      add { this.Events.AddHandler(_eventMultiSelectChanged, value); }
      remove { this.Events.RemoveHandler(_eventMultiSelectChanged, value); }
    }

    [Category("Property Changed")]
    public event EventHandler OrientationChanged
    {
      add { this.Events.AddHandler(_eventOrientationChanged, value); }
      remove { this.Events.RemoveHandler(_eventOrientationChanged, value); }
    }

    [Category("Property Changed")]
    public event EventHandler SelectedIndexChanged
    {
      add { this.Events.AddHandler(_eventSelectedIndexChanged, value); }
      remove { this.Events.RemoveHandler(_eventSelectedIndexChanged, value); }
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new event EventHandler TextChanged
    {
      add { base.TextChanged += value; }
      remove { base.TextChanged -= value; }
    }

    [Category("Property Changed")]
    public event EventHandler TopItemChanged
    {
      add { this.Events.AddHandler(_eventTopItemChanged, value); }
      remove { this.Events.RemoveHandler(_eventTopItemChanged, value); }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the actual number of <see cref="Columns"/> that are displayed within the view.
    /// </summary>
    /// <value>The actual number of columns.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("Layout")]
    public int ActualColumns
    {
      get { return _itemsPerRow; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether items can be dragged.
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(false)]
    public bool AllowDrag
    {
      get { return _allowDrag; }
      set
      {
        if (_allowDrag != value)
        {
          _allowDrag = value;
          this.OnAllowDragChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the border style of the control.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(typeof(BorderStyle), "None")]
    public virtual BorderStyle BorderStyle
    {
      get { return _borderStyle; }
      set
      {
        if (this.BorderStyle != value)
        {
          _borderStyle = value;
          this.UpdateStyles();
          this.OnBorderStyleChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the number of columns to display.
    /// </summary>
    /// <value>The columns.</value>
    [Category("Appearance")]
    [DefaultValue(1)]
    public virtual int Columns
    {
      get { return _columns; }
      set
      {
        int oldValue;

        oldValue = _columns;

        if (oldValue != value)
        {
          _columns = value;
          this.OnColumnsChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// The border is applied as a native window style, so BorderStyle must call UpdateStyles for
    /// the handle to pick it up.
    /// </summary>
    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams createParams;

        createParams = base.CreateParams;

        switch (_borderStyle)
        {
          case BorderStyle.FixedSingle:
            // FixedSingle maps to a plain window border.
            createParams.Style |= WS_BORDER;
            break;

          case BorderStyle.Fixed3D:
            // Fixed3D maps to a sunken client edge.
            createParams.ExStyle |= WS_EX_CLIENTEDGE;
            break;
        }

        return createParams;
      }
    }

    /// <summary>
    /// Gets or sets the overspill when rendering the selected index.
    /// </summary>
    /// <value>The overspill.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("Behavior")]
    protected int Overspill
    {
      get { return _overspill; }
      set { _overspill = value; }
    }

    public override Rectangle DisplayRectangle
    {
      get { return this.PaneRectangle; }
    }

    protected int DragIndex
    {
      get { return _dragIndex; }
    }

    protected Point DragOrigin
    {
      get { return _dragOrigin; }
    }

    protected Point DropLocation
    {
      get { return _dropLocation; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the size of the internal items is fixed
    /// </summary>
    /// <value><c>true</c> if fixed size; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("Layout")]
    protected bool FixedSize
    {
      get { return _fixedSize; }
      set
      {
        if (_fixedSize != value)
        {
          _fixedSize = value;
          this.UpdateView();
          this.Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets the index of the item currently being hotlighted. Read-only.
    /// </summary>
    /// <value>The index of the hot.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int HotIndex
    {
      get { return _hotIndex; }
      private set
      {
        if (_hotIndex != value)
        {
          // Both the previous and the new hot items are invalidated. Invalid indices such as -1
          // are ignored by InvalidateItemBounds.
          this.InvalidateItemBounds(_hotIndex);
          _hotIndex = value;
          this.InvalidateItemBounds(value);
          this.OnHotIndexChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the inner margin.
    /// </summary>
    /// <value>The inner margin.</value>
    [Category("Layout")]
    [DefaultValue(typeof(Size), "0,0")]
    public Size InnerMargin
    {
      get { return _innerMargin; }
      set
      {
        bool isDifferent;

        isDifferent = _innerMargin != value;

        if (isDifferent)
        {
          _innerMargin = value;
          this.OnInnerMarginChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is dragging.
    /// </summary>
    /// <value><c>true</c> if this instance is dragging; otherwise, <c>false</c>.</value>
    protected bool IsDragging
    {
      get { return _isDragging; }
    }

    /// <summary>
    /// Gets a value indicating whether painting is allowed, i.e. no update is in progress.
    /// </summary>
    protected bool AllowPainting
    {
      get { return _paintingUpdateCount == 0; }
    }

    /// <summary>
    /// Gets the number of items in the data source.
    /// </summary>
    /// <value>The number of items in the data source.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("Layout")]
    protected int ItemCount
    {
      get { return _itemCount; }
      set
      {
        if (_itemCount != value)
        {
          _itemCount = value;

          // When the item count shrinks below the selection, the selection moves to the new last
          // item. With zero items this becomes -1, meaning no selection.
          if (_selectedIndex >= _itemCount)
          {
            this.SelectedIndex = value - 1;
          }

          this.UpdateView();
          this.Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets the size of the items.
    /// </summary>
    /// <value>The size of the items.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("Layout")]
    protected Size ItemSize
    {
      get { return _itemSize; }
      set
      {
        bool isDifferent;

        isDifferent = _itemSize != value;

        if (isDifferent)
        {
          _itemSize = value;
          this.UpdateView();
          this.Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether multiple selections are allowed.
    /// </summary>
    /// <value><c>true</c> if multiple selections are allowed; otherwise, <c>false</c>.</value>
    [Category("Behavior")]
    [DefaultValue(false)]
    public virtual bool MultiSelect
    {
      get { return _multiSelect; }
      set
      {
        // Switching modes always clears the selection, so neither mode inherits a selection it
        // cannot represent.
        if (_multiSelect != value)
        {
          _multiSelect = value;
          this.SelectedIndex = -1;
          this.OnMultiSelectChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the orientation.
    /// </summary>
    /// <value>The orientation.</value>
    [Category("Behavior")]
    [DefaultValue(typeof(Orientation), "Vertical")]
    public Orientation Orientation
    {
      get { return _orientation; }
      set
      {
        Orientation oldValue;

        oldValue = _orientation;

        if (oldValue != value)
        {
          _orientation = value;

          // Only derived sizes are swapped. A fixed size keeps its shape because derived controls
          // set it directly.
          if (!_fixedSize)
          {
            // swap the sizes around so the items keep their shape in the new orientation
            _itemSize = new Size(_itemSize.Height, _itemSize.Width);
          }

          // The scroll bar is recreated for the new axis and scrolling resets to the top. The
          // layout is then rebuilt with the recreated bar in place.
          this.CreateScrollBar();
          this.HandleScrollBarLocation();
          this.TopItem = 0;
          this.UpdateView();
          this.Invalidate();
          this.OnOrientationChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets the number of rows.
    /// </summary>
    /// <value>The rows.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("Layout")]
    public int Rows
    {
      get { return _itemsPerColumn; }
    }

    /// <summary>
    /// Gets or sets the index of the currently selected item.
    /// </summary>
    /// <value>The index of the selected.</value>
    /// <exception cref="System.ArgumentOutOfRangeException">value</exception>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int SelectedIndex
    {
      // In multi-select mode the first entry of the sorted collection is returned, which is the
      // lowest selected index. Otherwise the single index field is returned.
      get
      {
        if (_selectedIndicies == null || _selectedIndicies.Count <= 0)
        {
          return _selectedIndex;
        }
        else
        {
          return _selectedIndicies[0];
        }
      }
      // The old selection bounds are captured before _selectedIndex changes, so both the old and
      // the new items get repainted. A value of -1 clears the selection and is the only
      // out-of-range value accepted.
      set
      {
        Rectangle invalidated;

        if (_selectedIndex != value)
        {
          this.ValidateIndex(value, true);

          invalidated = this.GetSelectionBounds();

          _selectedIndex = value;

          // When the collection exists, the controller brings it in line with the new single
          // selection.
          if (_selectedIndicies != null)
          {
            _keyHandlerCore.UpdateSelection(value);
          }

          this.Invalidate(invalidated);

          // The focused index follows the selection, so keyboard navigation continues from here.
          if (value != -1)
          {
            _selectedIndexOld = value;
            this.EnsureVisible(value);
            this.InvalidateItemBounds(value);
          }

          this.OnSelectedIndexChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets a
    /// <see cref="ScrollControlBase.SelectedIndexCollection" />
    /// containing the zero-based indexes of all currently selected items in the control. Read-only
    /// </summary>
    /// <value>The
    /// <see cref="ScrollControlBase.SelectedIndexCollection" />
    /// containing the indexes of the selected items.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SelectedIndexCollection SelectedIndicies
    {
      get
      {
        return this._selectedIndicies ?? (this._selectedIndicies = new SelectedIndexCollection(this));
      }
    }

    /// <summary>
    /// Gets or sets the text associated with this control.
    /// </summary>
    /// <value></value>
    /// <returns>The text associated with this control.</returns>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override string Text
    {
      get { return base.Text; }
      set { base.Text = value; }
    }

    /// <summary>
    /// Gets or sets the index of the top item.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int TopItem
    {
      get { return _topItem; }
      // The value is clamped to the range 0 to _itemCount. The scroll bar moves only when the
      // layout has items per line. Setting the scroll bar re-enters this setter through
      // ScrollBarValueChangedHandler, with a value rounded down to a line start. The _topItem
      // check stops that loop.
      set
      {
        if (value < 0)
        {
          value = 0;
        }
        else if (value > _itemCount)
        {
          value = _itemCount;
        }

        if (_topItem != value)
        {
          _topItem = value;
          if (this._itemsPerRow > 0)
          {
            this.SetScrollPosition(value / this._itemsPerRow);
          }

          this.OnTopItemChanged(EventArgs.Empty);
        }
      }
    }

    int IScrollHost.Columns
    {
      get { return _itemsPerRow; }
    }

    int IScrollHost.FocusedIndex
    {
      get { return _selectedIndexOld; }
      set
      {
        // Moves only the keyboard focus marker, not the selection. Both the old and new focused
        // cells are repainted.
        if (_selectedIndexOld != value)
        {
          this.ValidateIndex(value, true);
          this.InvalidateItemBounds(_selectedIndexOld);
          _selectedIndexOld = value;
          this.InvalidateItemBounds(value);

          if (value != -1)
          {
            this.EnsureVisible(value);
          }
        }
      }
    }

    int IScrollHost.TotalItemCount
    {
      get { return _itemCount; }
    }

    int IScrollHost.PageRowCount
    {
      get { return _visibleRows; }
    }

    IList<int> IScrollHost.SelectedIndexList
    {
      get { return this.SelectedIndicies; }
    }

    /// <summary>
    /// Gets the area available for items, excluding the padding and any visible scroll bar.
    /// </summary>
    private Rectangle PaneRectangle
    {
      get
      {
        Padding padding;
        Size clientSize;
        int width;
        int height;

        padding = this.Padding;
        clientSize = this.ClientSize;
        width = clientSize.Width - padding.Horizontal;
        height = clientSize.Height - padding.Vertical;

        if (_itemsPerColumn > _visibleRows)
        {
          if (_orientation == Orientation.Vertical)
          {
            width -= _scrollBar?.Width ?? SystemInformation.VerticalScrollBarWidth;
          }
          else
          {
            height -= _scrollBar?.Height ?? SystemInformation.HorizontalScrollBarHeight;
          }
        }

        return new Rectangle(padding.Left, padding.Top, width, height);
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Suspends painting until <see cref="EndUpdate"/> is called.
    /// </summary>
    public virtual void BeginUpdate()
    {
      // Calls nest. Painting and SelectedIndexChanged stay suppressed until every BeginUpdate has
      // a matching EndUpdate.
      _paintingUpdateCount++;
    }

    /// <summary>
    /// Resumes painting after a call to <see cref="BeginUpdate"/>.
    /// </summary>
    public virtual void EndUpdate()
    {
      // Extra EndUpdate calls are ignored, so the counter never goes negative.
      if (_paintingUpdateCount > 0)
      {
        _paintingUpdateCount--;
      }
    }

    /// <summary>
    /// Ensures the specified item index is visible.
    /// </summary>
    /// <param name="index">The index.</param>
    public void EnsureVisible(int index)
    {
      // The line that holds the item is found along the scroll direction. Above the view, the bar
      // jumps straight to it. Below the view, the bar steps one line at a time until the line
      // falls inside the page.
      int row;
      int column;
      int line;

      this.ValidateIndex(index, false);

      this.GetItemRowAndColumn(index, out row, out column);

      line = _orientation == Orientation.Vertical ? row : column;

      if (line < _scrollBar.Value)
      {
        _scrollBar.Value = line;
      }
      else
      {
        // Each step goes through SetScrollPosition, which clamps at the last page. The loop
        // therefore relies on the layout being current, because an index past the clamped range
        // would never satisfy the condition.
        while (line >= _scrollBar.Value + _scrollBar.LargeChange)
        {
          this.UpdateScrollOffset(1);
        }
      }
    }

    /// <summary>
    /// Determines whether the specified item is selected.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns><c>true</c> if the specified item is selected; otherwise, <c>false</c>.</returns>
    public bool GetSelected(int index)
    {
      bool result;

      this.ValidateIndex(index, false);

      if (this.MultiSelect)
      {
        result = this.SelectedIndicies.Contains(index);
      }
      else
      {
        result = this._selectedIndex == index;
      }

      return result;
    }

    /// <summary>
    /// Gets the number of visible rows.
    /// </summary>
    /// <param name="includePartial">if set to <c>true</c> [include partial].</param>
    /// <returns>System.Int32.</returns>
    public int GetVisibleRows(bool includePartial)
    {
      return (includePartial ? _maximumVisibleRows : _visibleRows);
    }

    /// <summary>
    /// Determines which item is located at the specified coordinates.
    /// </summary>
    /// <param name="x">The x-coordinate to hit-test.</param>
    /// <param name="y">The y-coordinate to hit-test.</param>
    /// <returns>
    /// Returns the zero-based item number at the specified coordinates, or -1 if no item is at the specified location.
    /// </returns>
    public int HitTest(int x, int y)
    {
      int index;
      Rectangle paneBounds;
      bool hittestFailed;

      paneBounds = this.PaneRectangle;

      // Returns -1 when nothing is laid out yet, or when the point lies outside the pane,
      // including over the scroll bar.
      hittestFailed = _maximumVisibleRows <= 0 || _itemsPerRow <= 0 || !paneBounds.Contains(x, y);

      if (!hittestFailed)
      {
        index = this.GetItemIndexFromPoint(x, y);

        if (index >= _itemCount || index < 0)
        {
          index = -1;
        }
      }
      else
      {
        index = -1;
      }

      return index;
    }

    public int HitTest(Point point)
    {
      return HitTest(point.X, point.Y);
    }

    /// <summary>
    /// Invalidates the region associated with the specified item.
    /// </summary>
    /// <param name="index">The index.</param>
    public void InvalidateItem(int index)
    {
      this.ValidateIndex(index, false);
      this.InvalidateItemBounds(index);
    }

    /// <summary>
    /// Sets the selected state of a specified item.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="value">if set to <c>true</c> [value].</param>
    public void SetSelected(int index, bool value)
    {
      this.ValidateIndex(index, false);

      // In single-select mode, value is ignored and the item is always selected.
      if (!this.MultiSelect)
      {
        this.SelectedIndex = index;
      }
      else
      {
        if (value)
        {
          this.SelectedIndicies.Add(index);
        }
        else
        {
          this.SelectedIndicies.Remove(index);
        }
      }
    }

    Rectangle IScrollHost.GetItemRect(int index)
    {
      return this.GetItemBounds(index);
    }

    void IScrollHost.RaiseSelectedIndexChanged()
    {
      this.OnSelectedIndexChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.DisposeScrollBar();
      }

      base.Dispose(disposing);
    }

    protected virtual Cursor CreateDragCursor()
    {
      return null;
    }

    protected virtual void DrawItem(DrawItemEventArgs e)
    {
    }

    protected virtual object GetDragData()
    {
      return _dragIndex;
    }

    /// <summary>
    /// Gets the bounds of the specified item.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>The bounds of the item.</returns>
    protected Rectangle GetItemBounds(int index)
    {
      int x;
      int y;
      int width;
      int height;

      this.ValidateIndex(index, false);

      this.GetItemLocation(index, out x, out y);
      this.GetItemSize(out width, out height);

      return new Rectangle(x, y, width, height);
    }

    /// <summary>
    /// Determines whether the specified key needs to be handled manually.
    /// </summary>
    /// <param name="keyData">The key data.</param>
    /// <returns><c>true</c> if the specified key needs to be handled manually; otherwise, <c>false</c>.</returns>
    protected override bool IsInputKey(Keys keyData)
    {
      return this._keyHandlerCore.IsNavigationKey(keyData) || base.IsInputKey(keyData);
    }

    /// <summary>
    /// Raises the <see cref="ScrollControlBase.AllowDragChanged"/> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs"/> that contains event data.</param>
    protected virtual void OnAllowDragChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_eventAllowDragChanged];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="ScrollControlBase.BorderStyleChanged"/> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs"/> that contains event data.</param>
    protected virtual void OnBorderStyleChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_eventBorderStyleChanged];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="ScrollControlBase.ColumnsChanged"/> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs"/> that contains event data.</param>
    protected virtual void OnColumnsChanged(EventArgs e)
    {
      EventHandler handler;

      this.UpdateView();
      this.Invalidate();

      handler = (EventHandler)this.Events[_eventColumnsChanged];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="E:DragDrop" /> event.
    /// </summary>
    /// <param name="drgevent">The <see cref="DragEventArgs" /> that contains the event data.</param>
    protected override void OnDragDrop(DragEventArgs drgevent)
    {
      int dropIndex;

      base.OnDragDrop(drgevent);

      // The drop is passed on only when it lands on a different, valid item. Dropping an item on
      // itself does nothing.
      if (drgevent.Effect != DragDropEffects.None)
      {
        dropIndex = this.HitTest(_dropLocation);

        if (dropIndex != -1 && dropIndex != _dragIndex)
        {
          this.ProcessDrop(drgevent.Effect, dropIndex);
        }
      }
    }

    protected override void OnDragLeave(EventArgs e)
    {
      HotIndex = -1;
      base.OnDragLeave(e);
    }

    /// <summary>
    /// Handles the <see cref="E:DragOver" /> event.
    /// </summary>
    /// <param name="drgevent">The <see cref="DragEventArgs" /> that contains the event data.</param>
    protected override void OnDragOver(DragEventArgs drgevent)
    {
      try
      {
        // Only drags carrying an int payload, the default drag data, are accepted, and they are
        // accepted as a move. Any failure reading the data refuses the drop.
        drgevent.Effect = drgevent.Data.GetDataPresent(typeof(int)) ?
            DragDropEffects.Move : DragDropEffects.None;
      }
      catch (Exception)
      {
        drgevent.Effect = DragDropEffects.None;
      }

      // The drop location is stored in client coordinates, because OnDragDrop hit-tests it later.
      _dropLocation = this.PointToClient(new Point(drgevent.X, drgevent.Y));

      this.HotIndex = this.HitTest(this.DropLocation);

      base.OnDragOver(drgevent);
    }

    /// <summary>
    /// Raises the <see cref="E:FontChanged" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);
      this.UpdateView();
      this.Invalidate();
    }

    /// <summary>
    /// Raises the <see cref="E:GiveFeedback" /> event.
    /// </summary>
    /// <param name="gfbevent">The <see cref="GiveFeedbackEventArgs" /> that contains the event data.</param>
    protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent)
    {
      // The custom cursor replaces the system one only during this control's own move drag.
      if (IsDragging && (gfbevent.Effect & DragDropEffects.Move) != 0 && _dragCursor != null)
      {
        gfbevent.UseDefaultCursors = false;
        Cursor.Current = _dragCursor;
      }

      base.OnGiveFeedback(gfbevent);
    }

    /// <summary>
    /// Raises the <see cref="E:GotFocus" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);

      // Focusing an unselected, non-empty list selects the first item. Otherwise only the
      // selection is repainted, to show the focus change.
      if (_selectedIndex == -1 && _itemCount > 0)
      {
        this.SelectedIndex = 0;
      }
      else
      {
        this.InvalidateSelection();
      }
    }

    /// <summary>
    /// Raises the <see cref="ScrollControlBase.HotIndexChanged"/> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs"/> that contains event data.</param>
    protected virtual void OnHotIndexChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_eventHotIndexChanged];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Called when InnerMargin has changed.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected virtual void OnInnerMarginChanged(EventArgs e)
    {
      EventHandler handler;

      this.UpdateView();
      this.Invalidate();

      handler = (EventHandler)this.Events[_eventInnerMarginChanged];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="ScrollControlBase.ItemActivate"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
    protected virtual void OnItemActivate(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_eventItemActivate];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="E:KeyDown" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs" /> that contains the event data.</param>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      // Enter activation runs before the navigation controller, and both are skipped when a
      // KeyDown handler already handled the key.
      if (!(e.Handled))
      {
        this.OnProcessKey(e);
        this._keyHandlerCore.HandleKeyDown(e);
      }
    }

    /// <summary>
    /// Raises the <see cref="E:LostFocus" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);
      this.InvalidateSelection();
    }

    /// <summary>
    /// Raises the <see cref="E:MouseDoubleClick" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      int index;

      base.OnMouseDoubleClick(e);

      if (e.Button == MouseButtons.Left)
      {
        index = this.GetItemIndexFromPoint(e.X, e.Y);
        if (this.IsValidIndex(index))
        {
          this.OnItemActivate(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Raises the <see cref="E:MouseDown" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      this._keyHandlerCore.HandleMouseDown(e);

      // focus the control if we can
      if (!this.Focused && this.CanFocus)
      {
        this.Focus();
      }

      // The drag candidate is recorded on every press, so a later move can decide whether a drag
      // starts. Left-button presses off any item clear it.
      this.CheckForDrag(e);
      this.BeginDragSelection(e);
    }

    /// <summary>
    /// Raises the <see cref="E:MouseLeave" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);
      this.HotIndex = -1;
    }

    /// <summary>
    /// Raises the <see cref="E:MouseMove" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      // Once a drag starts, DoDragDrop runs modally inside StartDrag, so no hot tracking or
      // selection dragging happens during this move.
      if (this.HandleMouseDrag(e))
      {
        // don't process any further when beginning a drag
        this.StartDrag();
        return;
      }

      if (_multiSelect && (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right))
      {
        _selectionTracker?.UpdateDrag(e.Location);
      }

      base.OnMouseMove(e);

      // Hot tracking uses the pane grid, so points over the scroll bar or padding clear the hot
      // item.
      this.HotIndex = this.GetItemIndexFromPoint(e.X, e.Y);
    }

    /// <summary>
    /// Raises the <see cref="E:MouseUp" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      // finish off any selection drag
      this.EndDragSelection(e.Location);

      base.OnMouseUp(e);
    }

    /// <summary>
    /// Raises the <see cref="E:MouseWheel" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
      base.OnMouseWheel(e);

      if (_visibleRows > 0)
      {
        // Wheel deltas are turned into whole lines, scaled to the page size.
        this.UpdateScrollOffset(ScrollDeltaTracker.GetScrollDelta(this.Handle, e.Delta, _visibleRows, true));
      }
    }

    /// <summary>
    /// Raises the <see cref="ScrollControlBase.MultiSelectChanged"/> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs"/> that contains event data.</param>
    protected virtual void OnMultiSelectChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_eventMultiSelectChanged];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="ScrollControlBase.OrientationChanged"/> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs"/> that contains event data.</param>
    protected virtual void OnOrientationChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_eventOrientationChanged];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="E:PaddingChanged" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnPaddingChanged(EventArgs e)
    {
      base.OnPaddingChanged(e);
      this.UpdateView();
      this.Invalidate();
    }

    /// <summary>
    /// Raises the <see cref="E:Paint" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs" /> that contains the event data.</param>
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      // Nothing is painted with no visible lines or while updates are suspended. Clipping to the
      // pane keeps items off the padding and the scroll bar.
      if (_maximumVisibleRows > 0 && this.AllowPainting)
      {
        Graphics surface;
        Rectangle region;

        surface = e.Graphics;
        region = e.ClipRectangle;

        surface.SetClip(this.PaneRectangle);

        if (Extensions.IsDesignTime(this))
        {
          this.PaintDesignTimeItems(surface);
          return;
        }

        if (_orientation == Orientation.Vertical)
        {
          this.PaintVerticalItems(surface, region);
        }
        else
        {
          this.PaintHorizontalItems(surface, region);
        }

        // Selected items are drawn a second time, against the client rectangle rather than the
        // paint clip, so selection overspill is drawn on top of neighbouring items.
        this.PaintSelectedItems(surface);

        if (_selectionTracker != null && _selectionTracker.IsDragging)
        {
          _selectionTracker.DrawSelection(surface);
        }
      }
    }

    /// <summary>
    /// Raises the <see cref="E:Resize" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      // OnResize can fire from the base constructor before the scroll bar exists.
      if (this._scrollBar != null)
      {
        this.HandleScrollBarLocation();
        this.UpdateView();
      }
    }

    /// <summary>
    /// Raises the <see cref="ScrollControlBase.SelectedIndexChanged"/> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs"/> that contains event data.</param>
    protected virtual void OnSelectedIndexChanged(EventArgs e)
    {
      // the event is not raised while updates are suspended
      if (this.AllowPainting)
      {
        EventHandler handler;

        handler = (EventHandler)this.Events[_eventSelectedIndexChanged];

        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="ScrollControlBase.TopItemChanged"/> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs"/> that contains event data.</param>
    protected virtual void OnTopItemChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_eventTopItemChanged];

      handler?.Invoke(this, e);

      this.Invalidate();
    }

    protected virtual void ProcessDrop(DragDropEffects effect, int dropIndex)
    {
    }

    /// <summary>
    /// A rubber-band tracker exists only for a left press in multi-select mode. It is discarded on
    /// mouse up.
    /// </summary>
    private void BeginDragSelection(MouseEventArgs e)
    {
      if (_multiSelect && e.Button == MouseButtons.Left)
      {
        _selectionTracker = new LinkLabelDragTracker(this, _keyHandlerCore, e.Location);
      }
    }

    private void CheckForDrag(MouseEventArgs e)
    {
      int index;

      if (e.Button == MouseButtons.Left)
      {
        index = this.HitTest(e.Location);

        if (index != -1)
        {
          _dragOrigin = e.Location;
          _dragIndex = index;
          return;
        }
      }

      _dragOrigin = Point.Empty;
      _dragIndex = -1;
    }

    /// <summary>
    /// Any existing bar is unhooked and disposed first, so orientation changes leave exactly one
    /// child bar. The bar starts hidden until UpdateView finds that lines overflow.
    /// </summary>
    private void CreateScrollBar()
    {
      this.DisposeScrollBar();

      _scrollBar = _orientation != Orientation.Vertical ? (ScrollBar)new HScrollBar() : new VScrollBar();
      _scrollBar.Enabled = false;
      _scrollBar.Visible = false;
      _scrollBar.ValueChanged += this.ScrollBarValueChangedHandler;

      this.Controls.Add(_scrollBar);
    }

    private void DisposeScrollBar()
    {
      if (_scrollBar != null)
      {
        this.Controls.Remove(_scrollBar);
        _scrollBar.ValueChanged -= this.ScrollBarValueChangedHandler;
        _scrollBar.Dispose();
        _scrollBar = null;
      }
    }

    /// <summary>
    /// Items outside the paint clip are skipped, so DrawItem runs only for damaged cells.
    /// </summary>
    private void DrawItemAt(Graphics g, Rectangle clipRectangle, int index, int x, int y, int width, int height)
    {
      Rectangle bounds;

      bounds = new Rectangle(x, y, width, height);

      if (clipRectangle.IntersectsWith(bounds))
      {
        this.DrawItem(new DrawItemEventArgs(g, this.Font, bounds, index, this.GetItemState(index), this.ForeColor, this.BackColor));
      }
    }

    private void DrawSelectedItem(Graphics g, int index)
    {
      int x;
      int y;
      Rectangle bounds;
      Rectangle clientRectangle;

      this.GetItemLocation(index, out x, out y);

      bounds = new Rectangle(x, y, _itemSize.Width, _itemSize.Height);
      clientRectangle = this.ClientRectangle;

      if (clientRectangle.IntersectsWith(bounds))
      {
        this.DrawItem(new DrawItemEventArgs(g, this.Font, bounds, index, this.GetItemState(index), this.ForeColor, this.BackColor));
      }
    }

    private void EndDragSelection(Point location)
    {
      if (_selectionTracker != null && _selectionTracker.IsDragging)
      {
        _selectionTracker.EndDrag(location);
      }

      _selectionTracker = null;
    }

    /// <summary>
    /// Returns the top-left corner of a cell relative to the current scroll line, so cells above or
    /// left of the view get negative coordinates.
    /// </summary>
    private void GetCellLocation(int row, int column, out int x, out int y)
    {
      int cellWidth;
      int cellHeight;
      Padding padding;

      this.GetCellSize(out cellWidth, out cellHeight);

      padding = this.Padding;

      if (_orientation == Orientation.Vertical)
      {
        x = padding.Left + column * cellWidth;
        y = padding.Top + (row - _scrollBar.Value) * cellHeight;
      }
      else
      {
        x = padding.Left + (column - _scrollBar.Value) * cellWidth;
        y = padding.Top + row * cellHeight;
      }
    }

    private void GetCellSize(out int width, out int height)
    {
      this.GetItemSize(out width, out height);

      width = width + _innerMargin.Width;
      height = height + _innerMargin.Height;
    }

    /// <summary>
    /// Maps a client point to an item index through the pane cell grid, offset by _topItem. Returns
    /// -1 outside the pane, on an empty cell, or past the last item.
    /// </summary>
    private int GetItemIndexFromPoint(int x, int y)
    {
      int row;
      int column;
      int index;

      this.GetRowAndColumnFromPoint(x, y, out row, out column);

      if (row < 0 || column < 0)
      {
        return -1;
      }

      // Vertical layouts fill lines left to right, and horizontal layouts fill each column top to
      // bottom, so row and column swap roles here.
      index = _orientation == Orientation.Vertical
        ? _topItem + row * _itemsPerRow + column
        : _topItem + column * _itemsPerRow + row;

      return this.IsValidIndex(index) ? index : -1;
    }

    private void GetItemLocation(int index, out int x, out int y)
    {
      int row;
      int column;

      this.GetItemRowAndColumn(index, out row, out column);
      this.GetCellLocation(row, column, out x, out y);
    }

    /// <summary>
    /// Converts an absolute item index into a line and a position along that line. Vertical: index
    /// 7 with 3 per row is row 2, column 1. Horizontal: it is column 2, row 1.
    /// </summary>
    private void GetItemRowAndColumn(int index, out int row, out int column)
    {
      if (_orientation == Orientation.Vertical)
      {
        row = index / _itemsPerRow;
        column = index % _itemsPerRow;
      }
      else
      {
        row = index % _itemsPerRow;
        column = index / _itemsPerRow;
      }
    }

    /// <summary>
    /// Caps the item extent across the lines to the pane, so an item never becomes wider or taller
    /// than the visible area.
    /// </summary>
    private void GetItemSize(out int width, out int height)
    {
      Rectangle pane;

      width = _itemSize.Width;
      height = _itemSize.Height;

      pane = this.PaneRectangle;

      if (_orientation == Orientation.Vertical)
      {
        if (width > pane.Width)
        {
          width = pane.Width;
        }
      }
      else if (height > pane.Height)
      {
        height = pane.Height;
      }
    }

    /// <summary>
    /// States combine. An item can be focused, hot and selected at once. It is selected when it
    /// matches the single index or appears in the collection.
    /// </summary>
    private DrawItemState GetItemState(int index)
    {
      DrawItemState state;

      state = this.Enabled ? DrawItemState.None : DrawItemState.Disabled;

      if (index == _selectedIndexOld)
      {
        state |= DrawItemState.Focus;
      }

      if (index == _hotIndex)
      {
        state |= DrawItemState.HotLight;
      }

      if (index == _selectedIndex || (_selectedIndicies != null && _selectedIndicies.Contains(index)))
      {
        state |= DrawItemState.Selected;
      }

      return state;
    }

    private void GetRowAndColumnFromPoint(int x, int y, out int row, out int column)
    {
      Rectangle pane;

      pane = this.PaneRectangle;

      if (pane.Contains(x, y))
      {
        int cellWidth;
        int cellHeight;

        this.GetCellSize(out cellWidth, out cellHeight);

        // Cells include the inner margin, so a point in the margin gap counts as part of the item
        // before it.
        row = (y - pane.Y) / cellHeight;
        column = (x - pane.X) / cellWidth;

        // A vertical point past the last column, or any point past the last line, is rejected. In
        // the horizontal case the column check uses > rather than >=.
        if ((_orientation == Orientation.Vertical && column >= _itemsPerRow) || column > _itemsPerRow || row >= _itemsPerColumn)
        {
          row = -1;
          column = -1;
        }
      }
      else
      {
        row = -1;
        column = -1;
      }
    }

    /// <summary>
    /// Computes the area to repaint for the old selection, grown by _overspill on every side. A
    /// location at 0 on either axis yields an empty rectangle.
    /// </summary>
    private Rectangle GetSelectionBounds()
    {
      int x;
      int y;
      int width;
      int height;
      int itemWidth;
      int itemHeight;

      x = 0;
      y = 0;

      this.GetItemSize(out itemWidth, out itemHeight);

      width = itemWidth;
      height = itemHeight;

      if (_multiSelect && _selectedIndicies != null && _selectedIndicies.Count > 0)
      {
        for (int i = 0; i < _selectedIndicies.Count; i++)
        {
          int itemX;
          int itemY;

          this.GetItemLocation(_selectedIndex, out itemX, out itemY);

          if (itemX < x)
          {
            width = x + itemWidth;
            x = itemX;
          }

          if (itemY < y)
          {
            height = y + itemHeight;
            y = itemY;
          }
        }
      }
      else if (_selectedIndex != -1)
      {
        this.GetItemLocation(_selectedIndex, out x, out y);
      }

      return x == 0 || y == 0
        ? Rectangle.Empty
        : new Rectangle(x - _overspill, y - _overspill, width + _overspill * 2, height + _overspill * 2);
    }

    /// <summary>
    /// Counts only whole lines that fit along the scroll axis, so zero means not even one full line
    /// fits.
    /// </summary>
    private int CalculateVisibleRows()
    {
      int result;

      if (_orientation == Orientation.Vertical)
      {
        result = _itemSize.Height > 0 ? this.PaneRectangle.Height / (_itemSize.Height + _innerMargin.Height) : 0;
      }
      else
      {
        result = _itemSize.Width > 0 ? this.PaneRectangle.Width / (_itemSize.Width + _innerMargin.Width) : 0;
      }

      return result;
    }

    /// <summary>
    /// Handles the start a new drag operation
    /// </summary>
    /// <param name="e">MouseEventArgs</param>
    /// <returns>
    /// true if the mouse has moved far enough to begin a drag else false
    /// </returns>
    private bool HandleMouseDrag(MouseEventArgs e)
    {
      // A drag needs AllowDrag, a left-button press that began on an item, and no drag already
      // running. Holding Alt blocks it.
      bool result;

      if (!AllowDrag)
      {
        result = false;
      }
      else if (IsDragging)
      {
        result = false;
      }
      else if (e.Button != MouseButtons.Left)
      {
        result = false;
      }
      else if ((Control.ModifierKeys & Keys.Alt) != 0)
      {
        //the alt key is so that the user doesn't immediately start dragging in the case
        //where they want to abort a drag and drop operation
        result = false;
      }
      else if (_dragIndex == -1)
      {
        result = false;
      }
      else
      {
        result = this.IsDragMove(e.Location);
      }

      return result;
    }

    private void HandleScrollBarLocation()
    {
      Size clientRect;

      if (this._scrollBar != null)
      {
        clientRect = ClientSize;
        this._scrollBar.Bounds = this._orientation == Orientation.Vertical ?
          new Rectangle(clientRect.Width - this._scrollBar.Width, 0, this._scrollBar.Width, clientRect.Height)
          : new Rectangle(0, clientRect.Height - this._scrollBar.Height, clientRect.Width, this._scrollBar.Height);
      }
    }

    private void InvalidateItemBounds(int index)
    {
      if (this.IsValidIndex(index))
      {
        int row;
        int column;
        int x;
        int y;
        int width;
        int height;

        this.GetItemRowAndColumn(index, out row, out column);
        this.GetCellSize(out width, out height);
        this.GetCellLocation(row, column, out x, out y);

        this.Invalidate(new Rectangle(x - _overspill, y - _overspill, width + _overspill * 2, height + _overspill * 2));
      }
    }

    private void InvalidateSelection()
    {
      if (_selectedIndicies == null)
      {
        this.InvalidateItemBounds(_selectedIndex);
      }
      else
      {
        for (int i = 0; i < _selectedIndicies.Count; i++)
        {
          this.InvalidateItemBounds(_selectedIndicies[i]);
        }
      }
    }

    /// <summary>
    /// The threshold is the system drag rectangle centred on the press point. Example: a 4 by 4
    /// drag size allows 2 pixels each way before a drag begins.
    /// </summary>
    private bool IsDragMove(Point location)
    {
      Size dragSize;
      Rectangle dragBounds;

      dragSize = SystemInformation.DragSize;
      dragBounds = new Rectangle(_dragOrigin.X - dragSize.Width / 2, _dragOrigin.Y - dragSize.Height / 2, dragSize.Width, dragSize.Height);

      return !dragBounds.Contains(location);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private bool IsValidIndex(int index)
    {
      // The non-short-circuit & is used here, so both comparisons are always evaluated. The result
      // is the same as with &&.
      return index >= 0 & index < _itemCount;
    }

    private void OnProcessKey(KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter && this.IsValidIndex(_selectedIndex))
      {
        this.OnItemActivate(EventArgs.Empty);
      }
    }

    private void PaintDesignTimeItems(Graphics g)
    {
      Rectangle pane;
      int x;
      int y;
      int width;
      int height;

      pane = this.PaneRectangle;
      y = pane.Y;

      this.GetItemSize(out width, out height);

      for (int row = 0; row < _maximumVisibleRows; row++)
      {
        x = pane.X;

        for (int column = 0; column < _itemsPerRow; column++)
        {
          g.DrawRectangle(Pens.Black, x, y, width, height);
          x += width + _innerMargin.Width;
        }

        y += height + _innerMargin.Height;
      }
    }

    /// <summary>
    /// Items fill each column top to bottom, and columns advance left to right from _topItem.
    /// Painting stops after the last item.
    /// </summary>
    private void PaintHorizontalItems(Graphics g, Rectangle clipRectangle)
    {
      Rectangle pane;
      int index;
      int x;
      int y;
      int width;
      int height;

      pane = this.PaneRectangle;
      x = pane.X;

      this.GetItemSize(out width, out height);

      index = _topItem;

      for (int column = 0; column < _maximumVisibleRows; column++)
      {
        y = pane.Y;

        for (int row = 0; row < _itemsPerRow && index < _itemCount; row++)
        {
          this.DrawItemAt(g, clipRectangle, index, x, y, width, height);
          y += height + _innerMargin.Height;
          index++;
        }

        if (index >= _itemCount)
        {
          break;
        }

        x += width + _innerMargin.Width;
      }
    }

    private void PaintSelectedItems(Graphics g)
    {
      if (_multiSelect && _selectedIndicies != null && _selectedIndicies.Count > 0)
      {
        for (int i = 0; i < _selectedIndicies.Count; i++)
        {
          this.DrawSelectedItem(g, _selectedIndicies[i]);
        }
      }
      else if (this.IsValidIndex(_selectedIndex))
      {
        this.DrawSelectedItem(g, _selectedIndex);
      }
    }

    /// <summary>
    /// Items fill each row left to right, and rows advance top to bottom from _topItem. Painting
    /// stops after the last item.
    /// </summary>
    private void PaintVerticalItems(Graphics g, Rectangle clipRectangle)
    {
      Rectangle pane;
      int index;
      int x;
      int y;
      int width;
      int height;

      pane = this.PaneRectangle;
      y = pane.Y;

      this.GetItemSize(out width, out height);

      index = _topItem;

      for (int row = 0; row < _maximumVisibleRows; row++)
      {
        x = pane.X;

        for (int column = 0; column < _itemsPerRow && index < _itemCount; column++)
        {
          this.DrawItemAt(g, clipRectangle, index, x, y, width, height);
          x += width + _innerMargin.Width;
          index++;
        }

        if (index >= _itemCount)
        {
          break;
        }

        y += height + _innerMargin.Height;
      }
    }

    private void ResetDrag()
    {
      _isDragging = false;

      if (_dragCursor != null)
      {
        _dragCursor.Dispose();
        _dragCursor = null;
      }

      _dragIndex = -1;
      _dragOrigin = Point.Empty;
    }

    /// <summary>
    /// Turns a line offset into an item index. Example: scrolling to line 4 with 3 items per line
    /// makes item 12 the top item.
    /// </summary>
    private void ScrollBarValueChangedHandler(object sender, EventArgs e)
    {
      this.TopItem = _scrollBar.Value * _itemsPerRow;
    }

    /// <summary>
    /// Clamps to the highest value that still shows a full page: Maximum - (LargeChange - 1).
    /// Example: Maximum 19 with LargeChange 5 allows at most 15. Negative results become 0. Setting
    /// Value raises ValueChanged, which updates TopItem.
    /// </summary>
    private void SetScrollPosition(int value)
    {
      value = Math.Min(value, _scrollBar.Maximum - (_scrollBar.LargeChange - 1));

      if (value < 0)
      {
        value = 0;
      }

      _scrollBar.Value = value;
    }

    /// <summary>
    /// DoDragDrop blocks until the drop ends, so ResetDrag runs only after the whole operation. It
    /// disposes the cursor and clears the drag origin.
    /// </summary>
    private void StartDrag()
    {
      _isDragging = true;
      _dragCursor = this.CreateDragCursor();
      this.DoDragDrop(this.GetDragData(), DragDropEffects.Copy | DragDropEffects.Move);
      this.ResetDrag();
    }

    /// <summary>
    /// Sets _itemsPerRow, the number of items across each line, which means columns when vertical
    /// and rows when horizontal. With a fixed size, as many items as fit are used. Otherwise the
    /// configured _columns is used and the item extent is stretched to fill the pane. Example: a
    /// 300 pixel pane with 3 columns and a 6 pixel margin gives (300 - 18) / 3 = 94 pixels per
    /// item.
    /// </summary>
    private void UpdateColumns()
    {
      Rectangle pane;

      pane = this.PaneRectangle;

      if (_orientation == Orientation.Vertical)
      {
        if (_fixedSize)
        {
          _itemsPerRow = _itemSize.Width > 0 ? pane.Width / (_itemSize.Width + _innerMargin.Width) : 0;
        }
        else
        {
          _itemsPerRow = _columns;
          _itemSize.Width = _columns > 0 ? (pane.Width - _innerMargin.Width * _columns) / _columns : 0;
        }
      }
      else
      {
        if (_fixedSize)
        {
          _itemsPerRow = _itemSize.Height > 0 ? pane.Height / (_itemSize.Height + _innerMargin.Height) : 0;
        }
        else
        {
          _itemsPerRow = _columns;
          _itemSize.Height = _columns > 0 ? (pane.Height - _innerMargin.Height * _columns) / _columns : 0;
        }
      }

      // At least one item per line is always kept, because later code divides and takes remainders
      // by _itemsPerRow.
      if (_itemsPerRow < 1)
      {
        _itemsPerRow = 1;
      }
    }

    /// <summary>
    /// Recomputes _itemsPerColumn (lines of items along the scroll direction) and the visible line
    /// counts. _itemsPerRow must already be at least 1, which UpdateColumns guarantees, or the
    /// division here would throw. Example: 10 items with 3 per row gives 10 / 3 = 3 plus one for
    /// the remainder, so 4 lines.
    /// </summary>
    private void UpdateRows()
    {
      Rectangle pane;
      bool hasPartialRow;

      _itemsPerColumn = _itemCount / _itemsPerRow;

      if (_itemCount % _itemsPerRow != 0)
      {
        _itemsPerColumn++;
      }

      _visibleRows = this.CalculateVisibleRows();
      _maximumVisibleRows = _visibleRows;

      // _maximumVisibleRows keeps the true count, including zero, and OnPaint and HitTest use it
      // to skip work. _visibleRows is raised to at least 1 so the scroll bar LargeChange and the
      // wheel delta never see zero.
      if (_visibleRows == 0)
      {
        _visibleRows = 1;
      }

      // A partly visible extra line is counted only when there are more lines than fit, so
      // painting goes one line further and the cut-off line is drawn. Example: a 100 pixel pane
      // with 13 pixel items and no margin shows 7 full lines, 100 % 13 = 9 is non-zero, so 8 lines
      // are painted.
      if (_itemsPerColumn > _maximumVisibleRows)
      {
        pane = this.PaneRectangle;

        hasPartialRow = _orientation == Orientation.Vertical
          ? pane.Height % (_itemSize.Height + _innerMargin.Height) != 0
          : pane.Width % (_itemSize.Width + _innerMargin.Width) != 0;

        if (hasPartialRow)
        {
          _maximumVisibleRows++;
        }
      }
    }

    /// <summary>
    /// An overflow in the checked addition jumps to one end instead of throwing. SetScrollPosition
    /// then clamps _itemCount down to the last full page.
    /// </summary>
    private void UpdateScrollOffset(int offset)
    {
      int value;

      try
      {
        value = checked(_scrollBar.Value + offset);
      }
      catch (OverflowException)
      {
        value = offset < 0 ? 0 : _itemCount;
      }

      this.SetScrollPosition(value);
    }

    /// <summary>
    /// Rebuilds the layout from the item count, item size, columns, margins and pane size. The
    /// layout is computed only when there are items and a usable size. The scroll bar visibility is
    /// still updated even when the layout is not recomputed.
    /// </summary>
    private void UpdateView()
    {
      if (_itemCount > 0 && _itemSize.Height > 0 && (_fixedSize ? _itemSize.Width > 0 : _columns > 0))
      {
        this.UpdateColumns();
        this.UpdateRows();

        // Showing the scroll bar shrinks PaneRectangle, so the columns and rows must be computed a
        // second time. Without this pass the last column could sit under the scroll bar.
        if (_itemsPerColumn > _visibleRows)
        {
          // the scroll bar is now visible, recalculate with the reduced pane
          this.UpdateColumns();
          this.UpdateRows();
        }

        if (_scrollBar != null)
        {
          // Maximum is the last line index and LargeChange is one page. SetScrollPosition then
          // clamps the value so the last page still fills the view after the item count shrinks.
          _scrollBar.LargeChange = _visibleRows;
          _scrollBar.Maximum = _itemsPerColumn - 1;
          this.SetScrollPosition(_scrollBar.Value);
        }
      }

      if (_scrollBar != null)
      {
        _scrollBar.Enabled = _itemsPerColumn > _visibleRows;
        _scrollBar.Visible = _itemsPerColumn > _visibleRows;
      }
    }

    /// <summary>
    /// Ensures the index is valid, throwing an exception if <c>false</c>.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="allowNone">if set to <c>true</c>, -1 is accepted.</param>
    /// <exception cref="System.ArgumentOutOfRangeException">Value is not valid.</exception>
    private void ValidateIndex(int index, bool allowNone)
    {
      // -1 passes only when allowNone is true. Every other value must lie in the range 0 to
      // ItemCount - 1.
      if (!(index == InvalidIndex && allowNone) && !this.IsValidIndex(index))
      {
        throw new ArgumentOutOfRangeException(nameof(index));
      }
    }

    #endregion Methods

    #region Types

    /// <summary>
    /// Provides methods for working with the Selected Index collection and getting information about items within the collection.
    /// </summary>
    public class SelectedIndexCollection : IList<int>, IEquatable<SelectedIndexCollection>
    {
      #region Instance Fields

      private readonly ScrollControlBase _owner;

      private int _selectedCount;

      private int[] _selectedIndices;

      #endregion Instance Fields

      #region Constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="ScrollControlBase.SelectedIndexCollection"/> class.
      /// </summary>
      /// <param name="owner">The owner.</param>
      public SelectedIndexCollection(ScrollControlBase owner)
      {
        this._selectedCount = 0;
        this._selectedIndices = new int[16];
        this._owner = owner;
      }

      #endregion Constructors

      #region Properties

      bool ICollection<int>.IsReadOnly
      {
        get { return false; }
      }

      /// <summary>
      /// Replacing through the IList interface is refused, so outside code cannot break the sort
      /// order.
      /// </summary>
      int IList<int>.this[int index]
      {
        get { return this[index]; }
        set { throw new NotSupportedException(); }
      }

      /// <summary>
      /// Gets the owner.
      /// </summary>
      /// <value>The owner.</value>
      [Browsable(false)]
      public ScrollControlBase Owner
      {
        get { return this._owner; }
      }

      /// <summary>
      /// Gets the number of elements contained in the <see cref="ScrollControlBase.SelectedIndexCollection"/>.
      /// </summary>
      /// <returns>The number of elements contained in the collection.</returns>
      public int Count
      {
        get { return this._selectedCount; }
      }

      internal int Capacity
      {
        get { return this._selectedIndices.Length; }
      }

      #endregion Properties

      #region Indexers

      /// <summary>
      /// Gets or sets the <see cref="ScrollControlBase.SelectedIndexCollection"/> with the specified index.
      /// </summary>
      /// <value></value>
      public int this[int index]
      {
        get
        {
          // Only the first Count slots are valid. Later slots may hold leftovers from removals,
          // which are zeroed anyway.
          if (index >= 0 && index <= _selectedCount - 1)
          {
            return this._selectedIndices[index];
          }

          throw new ArgumentOutOfRangeException(nameof(index), index, null);
        }
        internal set
        {
          if (index >= 0 && index <= _selectedCount - 1)
          {
            this._selectedIndices[index] = value;
            this.OnSelectedIndexCollectionChanged(ChangeType.Replace, index, value);
          }
          else
          {
            throw new ArgumentOutOfRangeException(nameof(index), index, null);
          }
        }
      }

      #endregion Indexers

      #region Methods

      public void Add(int item)
      {
        this.Insert(this._selectedCount, item);
      }

      /// <summary>
      /// Zeroes the used slots and raises one Clear notification, which repaints the whole control.
      /// An empty collection raises nothing.
      /// </summary>
      public void Clear()
      {
        int i;
        if (this._selectedCount > 0)
        {
          for (i = 0; i < this._selectedCount; i++)
          {
            this._selectedIndices[i] = 0;
          }

          this._selectedCount = 0;
          this.OnSelectedIndexCollectionChanged(ChangeType.Clear, -1, 0);
        }
      }

      public bool Contains(int item)
      {
        return this.IndexOf(item) != -1;
      }

      public void CopyTo(int[] array, int arrayIndex)
      {
        // Only the used portion is copied, not the spare capacity.
        Array.Copy(this._selectedIndices, 0, array, arrayIndex, _selectedCount);
      }

      public IEnumerator<int> GetEnumerator()
      {
        for (int i = 0; i < _selectedCount; i++)
        {
          yield return _selectedIndices[i];
        }
      }

      public int IndexOf(int item)
      {
        int index;

        index = -1;

        for (int i = 0; i < _selectedCount; i++)
        {
          if (item == this._selectedIndices[i])
          {
            index = i;
            break;
          }
        }

        return index;
      }

      /// <summary>
      /// Duplicates are ignored silently, without a notification. Elements from the given position
      /// onward shift one slot right.
      /// </summary>
      private void InsertAt(int index, int value)
      {
        if (index < 0 || index > this._selectedCount)
        {
          throw new ArgumentOutOfRangeException(nameof(index), index, null);
        }

        if (!this.Contains(value))
        {
          EnsureCapacity(_selectedCount + 1);

          for (var i = _selectedCount; i > index; i--)
          {
            this._selectedIndices[i] = this._selectedIndices[i - 1];
          }

          _selectedIndices[index] = value;
          _selectedCount++;

          this.OnSelectedIndexCollectionChanged(ChangeType.Insert, index, value);
        }
      }

      public bool Remove(int item)
      {
        var index = IndexOf(item);
        if (index != -1)
        {
          RemoveAt(index);
        }

        return index != -1;
      }

      public void RemoveAt(int index)
      {
        if (index < 0 || index >= _selectedCount)
        {
          throw new ArgumentOutOfRangeException(nameof(index), index, null);
        }

        int value = this._selectedIndices[index];

        // Later elements shift left one slot and the freed last slot is zeroed.
        if (index != _selectedCount - 1)
        {
          for (int i = index + 1; i < _selectedCount; i++)
          {
            this._selectedIndices[i - 1] = this._selectedIndices[i];
          }

          this._selectedIndices[_selectedCount - 1] = 0;
        }
        else
        {
          this._selectedIndices[index] = 0;
        }

        _selectedCount--;

        this.OnSelectedIndexCollectionChanged(ChangeType.Remove, index, value);
      }

      public int[] ToArray()
      {
        int[] destinationArray = new int[_selectedCount];

        this.CopyTo(destinationArray, 0);

        return destinationArray;
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return GetEnumerator();
      }

      /// <summary>
      /// Ensures the capacity.
      /// </summary>
      /// <param name="needed">The needed.</param>
      internal void EnsureCapacity(int needed)
      {
        // Capacity doubles from the initial 16 only when it is exceeded. A single doubling is
        // enough, because inserts grow the list by one at a time.
        int newLength;
        int[] destinationArray;
        int selectedLength = this._selectedIndices.Length;

        if (selectedLength < needed)
        {
          newLength = selectedLength * 2;
          destinationArray = new int[newLength];

          Array.Copy(this._selectedIndices, destinationArray, selectedLength);

          this._selectedIndices = destinationArray;
        }
      }

      /// <summary>
      /// Insert and Remove repaint just the changed item. InvalidateItem throws if that index is
      /// out of range for the owner. Clear repaints everything, and Replace repaints nothing.
      /// </summary>
      private void OnSelectedIndexCollectionChanged(ChangeType cType, int index, int value)
      {
        var control = this._owner;

        if (control != null)
        {
          if (cType == ChangeType.Insert || cType == ChangeType.Remove)
          {
            this._owner.InvalidateItem(value);
          }
          else if (cType == ChangeType.Clear)
          {
            this._owner.Invalidate();
          }

          this._owner.OnSelectedIndexChanged(EventArgs.Empty);
        }
      }

      /// <summary>
      /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
      /// </summary>
      /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
      /// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
      public override bool Equals(object obj)
      {
        if (obj is SelectedIndexCollection other)
        {
          return Equals(other);
        }

        return false;
      }

      /// <summary>
      /// Indicates whether the current object is equal to another object of the same type.
      /// </summary>
      /// <param name="other">An object to compare with this object.</param>
      /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
      public bool Equals(SelectedIndexCollection other)
      {
        bool result;

        if (other == null)
        {
          result = false;
        }
        else
        {
          int otherItemCount;
          int itemCount;
          int i;

          otherItemCount = other._selectedCount;
          itemCount = _selectedCount;

          // Count differs, so not equal. Otherwise the collections are compared element by element
          // in order, which is valid because both are kept sorted.
          if (otherItemCount != itemCount)
          {
            result = false;
          }
          else if (ReferenceEquals(this, other))
          {
            result = true;
          }
          else
          {
            result = true;

            for (i = 0; i < itemCount; i++)
            {
              if (this._selectedIndices[i] != other._selectedIndices[i])
              {
                result = false;
                break;
              }
            }
          }
        }

        return result;
      }

      /// <summary>
      /// Returns a hash code for this instance.
      /// </summary>
      /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. </returns>
      public override int GetHashCode()
      {
        // Uses reference identity even though Equals compares contents.
        return base.GetHashCode();
      }

      public void Insert(int index, int item)
      {
        // With no owner, the sorted multi-select path is used.
        var multiSelect = _owner?.MultiSelect ?? true;

        if (multiSelect)
        {
          // keep the indices sorted
          index = _selectedCount;

          for (int i = _selectedCount - 1; i >= 0; i--)
          {
            if (item < this._selectedIndices[i])
            {
              index = i;
            }
          }

          this.InsertAt(index, item);
        }
        else
        {
          // Single-select mode replaces the content with one entry and routes it through
          // SelectedIndex, so the single index and the collection agree.
          this._selectedCount = 1;
          this._selectedIndices[0] = item;
          this._owner.SelectedIndex = item;
        }
      }

      #endregion Methods
    }

    #endregion Types
  }
}
