/*
 * Makes the standard list box owner-drawn, with each item painted by a pluggable renderer, and
 * adds drag-to-reorder that only reports moves. A left press records the item under the pointer
 * and the press point. Moving past the system drag size starts a drag-drop carrying
 * CancelListBoxItemDragEventArgs. The drop resolves a target index and raises ItemDrag, and the
 * handlers do the reordering. Each item is painted through OnDrawItem in three renderer steps:
 * background, image, text. The empty-list message is drawn after each native paint.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// An owner-drawn list box drawn by an IListControlRenderer, with an empty-list text, a virtual
  /// mode that only keeps a count, and items that can be dragged to a new position.
  /// </summary>
  public class ListBox : System.Windows.Forms.ListBox, IListControl
  {
    #region Fields

    private static readonly object _eventItemDrag = new object();

    /// <summary>
    /// -1 means no drag is pending; OnMouseDown sets it, and OnMouseMove and OnDragDrop clear it.
    /// </summary>
    private int _dragIndex = -1;

    private Point _dragStart;

    private string _emptyText;

    private bool _hideSelection = true;

    private ImageList _imageList;

    private IListControlRenderer _renderer;

    #endregion Fields

    #region Constructors

    public ListBox()
    {
      // OwnerDrawFixed routes all item painting through OnDrawItem at one shared ItemHeight; with
      // IntegralHeight off the control can take any height instead of snapping to whole rows.
      this.DrawMode = DrawMode.OwnerDrawFixed;
      this.IntegralHeight = false;
      this.HighlightBackColor = SystemColors.Highlight;
      this.HighlightForeColor = SystemColors.HighlightText;
      this.HotTrackColor = SystemColors.Highlight;
      this.ItemHeight = this.GetDefaultItemHeight();
    }

    #endregion Constructors

    #region Events

    /// <summary>
    /// Handlers are kept in the component's Events list under a static key, so an instance with no
    /// subscribers stores nothing for this event.
    /// </summary>
    public event EventHandler<ListBoxItemDragEventArgs> ItemDrag
    {
      add { this.Events.AddHandler(_eventItemDrag, value); }
      remove { this.Events.RemoveHandler(_eventItemDrag, value); }
    }

    #endregion Events

    #region Properties

    [DefaultValue(false)]
    public bool AllowItemDrag { get; set; }

    [DefaultValue(null)]
    public string EmptyText
    {
      get { return _emptyText; }
      set
      {
        _emptyText = value;
        this.Invalidate();
      }
    }

    [DefaultValue(false)]
    public virtual bool FullRowSelect { get; set; }

    [DefaultValue(true)]
    public virtual bool HideSelection
    {
      get { return _hideSelection; }
      set
      {
        _hideSelection = value;
        this.Invalidate();
      }
    }

    public Color HighlightBackColor { get; set; }

    public Color HighlightForeColor { get; set; }

    public Color HotTrackColor { get; set; }

    [DefaultValue(null)]
    public ImageList ImageList
    {
      get { return _imageList; }
      set
      {
        _imageList = value;
        // Item height is recomputed for the new image size, so rows grow or shrink with the
        // images.
        this.ItemHeight = this.GetDefaultItemHeight();
        this.Invalidate();
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IListControlRenderer Renderer
    {
      // With no renderer assigned, the shared default is returned; Bind is only called on a
      // renderer assigned through this setter.
      get { return _renderer ?? this.DefaultRenderer; }
      set
      {
        _renderer = value;
        _renderer?.Bind(this);
        this.Invalidate();
      }
    }

    /// <summary>
    /// In virtual mode the list holds VirtualCount placeholder entries; a subclass draws them by index.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int VirtualCount
    {
      get { return this.Items.Count; }
      set
      {
        // Items are added or removed one at a time inside BeginUpdate/EndUpdate, so the control
        // redraws once. New entries are their own index as a boxed int: going from 2 to 4 adds 2
        // and 3. Shrinking removes from the end, and a negative value empties the list.
        this.BeginUpdate();

        while (this.Items.Count > value)
        {
          this.Items.RemoveAt(this.Items.Count - 1);
        }

        while (this.Items.Count < value)
        {
          this.Items.Add(this.Items.Count);
        }

        this.EndUpdate();
      }
    }

    [DefaultValue(false)]
    public bool VirtualMode { get; set; }

    protected virtual IListControlRenderer DefaultRenderer
    {
      get { return ListControlRenderer.DefaultRenderer; }
    }

    int IListControl.DefaultItemHeight
    {
      get { return this.ItemHeight; }
      set { this.ItemHeight = value; }
    }

    bool IListControl.IsDroppedDown
    {
      // A list box has no drop-down, so the renderer treats an item as selected only with focus or
      // with HideSelection off.
      get { return false; }
    }

    IList IListControl.Items
    {
      get { return this.Items; }
    }

    bool IListControl.WordWrap
    {
      get { return false; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Linear search with a case-insensitive match on Key; entries that are not ImageComboItem are
    /// skipped, and the first match wins.
    /// </summary>
    public ImageComboItem FindItemByKey(string key)
    {
      foreach (object item in this.Items)
      {
        if (item is ImageComboItem listItem && string.Equals(listItem.Key, key, StringComparison.OrdinalIgnoreCase))
        {
          return listItem;
        }
      }

      return null;
    }

    /// <summary>
    /// Tags are compared with object.Equals, so an item whose Tag is null matches a null argument.
    /// </summary>
    public ImageComboItem FindItemByTag(object tag)
    {
      foreach (object item in this.Items)
      {
        if (item is ImageComboItem listItem && Equals(listItem.Tag, tag))
        {
          return listItem;
        }
      }

      return null;
    }

    /// <summary>
    /// Out-of-range indexes are ignored rather than passed to GetItemRectangle.
    /// </summary>
    public void InvalidateItem(int index)
    {
      if (index >= 0 && index < this.Items.Count)
      {
        this.Invalidate(this.GetItemRectangle(index));
      }
    }

    protected virtual int GetDefaultItemHeight()
    {
      // The taller of the font and the images, plus 3 pixels: a 15-pixel font with 16-pixel images
      // gives 19.
      return Math.Max(this.Font.Height, _imageList?.ImageSize.Height ?? 0) + 3;
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
      // In virtual mode this method draws nothing itself; base.OnDrawItem still raises DrawItem.
      if (e.Index >= 0 && e.Index < this.Items.Count && !this.VirtualMode)
      {
        ImageComboItem item;
        ListControlDrawItemEventArgs args;
        IListControlRenderer renderer;

        // Items that are not ImageComboItem are wrapped in a temporary one built from their
        // display text, so the renderer always receives an ImageComboItem.
        item = this.Items[e.Index] as ImageComboItem ?? new ImageComboItem(this.GetItemText(this.Items[e.Index]));
        renderer = this.Renderer;
        args = new ListControlDrawItemEventArgs(e, item)
        {
          Image = item.GetImage(_imageList)
        };

        // The background fill comes first so that the image and text are drawn over it.
        renderer.DrawItemBackground(this, args);
        renderer.DrawItemImage(this, args);
        renderer.DrawItemText(this, args);
      }

      base.OnDrawItem(e);
    }

    protected virtual void OnItemDrag(ListBoxItemDragEventArgs e)
    {
      (this.Events[_eventItemDrag] as EventHandler<ListBoxItemDragEventArgs>)?.Invoke(this, e);
    }

    protected override void OnDragDrop(DragEventArgs drgevent)
    {
      // The data type check ignores drops whose data did not come from this control's own drag.
      if (_dragIndex != -1 && drgevent.Data.GetDataPresent(typeof(CancelListBoxItemDragEventArgs)))
      {
        Point location;
        int index;

        location = this.PointToClient(new Point(drgevent.X, drgevent.Y));
        index = this.IndexFromPoint(location);

        // A drop below the last item (NoMatches) targets the last index. The list itself is not
        // changed here; the event only reports the two indexes.
        this.OnItemDrag(new ListBoxItemDragEventArgs(_dragIndex, index == NoMatches ? this.Items.Count - 1 : index));
        _dragIndex = -1;
      }

      base.OnDragDrop(drgevent);
    }

    protected override void OnDragOver(DragEventArgs drgevent)
    {
      if (_dragIndex != -1 && drgevent.Data.GetDataPresent(typeof(CancelListBoxItemDragEventArgs)))
      {
        drgevent.Effect = DragDropEffects.Move;
      }

      base.OnDragOver(drgevent);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      // A press with dragging disabled, with another button or over empty space stores -1, so no
      // drag follows.
      _dragIndex = this.AllowItemDrag && e.Button == MouseButtons.Left ? this.IndexFromPoint(e.Location) : -1;
      _dragStart = e.Location;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      // The drag starts only once the pointer has moved more than the system drag size on either
      // axis from the press point, so plain clicks still select.
      if (_dragIndex != -1 && e.Button == MouseButtons.Left && (Math.Abs(e.X - _dragStart.X) > SystemInformation.DragSize.Width || Math.Abs(e.Y - _dragStart.Y) > SystemInformation.DragSize.Height))
      {
        CancelListBoxItemDragEventArgs args;

        args = new CancelListBoxItemDragEventArgs(_dragIndex);

        // AllowDrop is turned on so that the same control accepts the drop, and it stays on
        // afterwards. DoDragDrop returns when the drag ends, and the index is then cleared even if
        // the drag was cancelled.
        this.AllowDrop = true;
        this.DoDragDrop(args, DragDropEffects.Move);
        _dragIndex = -1;
      }
    }

    protected override void WndProc(ref Message m)
    {
      base.WndProc(ref m);

      // WM_PAINT: the native list paints only its items, so the empty text is drawn afterwards.
      if (m.Msg == 0x000F && this.Items.Count == 0 && !string.IsNullOrEmpty(_emptyText))
      {
        // The text is drawn after the native paint has finished, centred and wrapped within the
        // client area in GrayText.
        using (Graphics g = this.CreateGraphics())
        {
          TextRenderer.DrawText(g, _emptyText, this.Font, this.ClientRectangle, SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
      }
    }

    #endregion Methods
  }
}
