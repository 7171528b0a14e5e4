/*
 * Virtual-mode list box that draws each ColorPalette entry as a swatch followed by its name or
 * channel values, keeps its row count in step with palette events, and lets the user reorder
 * colors by dragging or with Ctrl+Up/Down. Setting Palette moves the event subscriptions to the
 * new palette and raises PropertyChanged, which recounts the rows and repaints. The Updating flag
 * is set between StartUpdate and FinishUpdate and during MoveColor, and makes the palette handlers
 * ignore changes the control makes itself. Moves write the new index and color back to
 * Application, which must be set before any move or general palette change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices
{
  internal class PaletteListBox : Cyotek.Windows.Forms.ListBox
  {
    private static readonly object _propertyChangedEvent = new object();

    private ColorPalette _palette;

    private IPaletteEditorApplication _application;

    private bool _updating;

    private Bitmap _checkerTile;

    private Brush _checkerBrush;

    public PaletteListBox()
    {
      // In virtual mode no items are stored; the row count comes from VirtualCount and each row is
      // drawn from the palette by index in OnDrawItem.
      this.VirtualMode = true;
      // A 4-pixel white and gainsboro checker tile drawn behind partly transparent swatches; this
      // control owns the tile and its brush and frees both in Dispose.
      this._checkerTile = ImageBox.CreateCheckerBoxTile(4, System.Drawing.Color.White, System.Drawing.Color.Gainsboro);
      this._checkerBrush = new TextureBrush(this._checkerTile);
    }

    [Category("Property Changed")]
    public event EventHandler PropertyChanged
    {
      add => this.Events.AddHandler(PaletteListBox._propertyChangedEvent, value);
      remove => this.Events.RemoveHandler(PaletteListBox._propertyChangedEvent, value);
    }

    public IPaletteEditorApplication Application
    {
      get => this._application;
      set => this._application = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual ColorPalette Palette
    {
      get => this._palette;
      set
      {
        // Reassigning the same palette returns early, so the handlers are not attached twice and
        // no PropertyChanged is raised.
        if (this._palette == value)
          return;
        // The old palette is detached first so its later changes no longer reach this control.
        if (this._palette != null)
        {
          this._palette.Palette.CollectionChanged -= this.PaletteCollectionChangedHandler;
          this._palette.Palette.ItemInserted -= this.PaletteItemInsertedHandler;
          this._palette.Palette.ItemRemoved -= this.PaletteItemRemovedHandler;
          this._palette.Palette.ItemsCleared -= this.PaletteItemsClearedHandler;
        }
        this._palette = value;
        if (value != null)
        {
          value.Palette.CollectionChanged += this.PaletteCollectionChangedHandler;
          value.Palette.ItemInserted += this.PaletteItemInsertedHandler;
          value.Palette.ItemRemoved += this.PaletteItemRemovedHandler;
          value.Palette.ItemsCleared += this.PaletteItemsClearedHandler;
        }
        this.OnPropertyChanged(EventArgs.Empty);
      }
    }

    protected bool Updating
    {
      get => this._updating;
      set => this._updating = value;
    }

    /// <summary>
    /// Pair each call with FinishUpdate, which clears Updating and recounts rows from the palette
    /// once, so edits made in between show up together.
    /// </summary>
    public void StartUpdate()
    {
      this.Updating = true;
      this.BeginUpdate();
    }

    public void FinishUpdate()
    {
      this.Updating = false;
      this.UpdateVirtualListSize();
      this.EndUpdate();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this._checkerBrush?.Dispose();
        this._checkerBrush = null;
        this._checkerTile?.Dispose();
        this._checkerTile = null;
      }
      base.Dispose(disposing);
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
      base.OnDrawItem(e);
      ColorPalette palette = this._palette;
      if (palette == null)
        return;
      e.DrawBackground();
      // Indexes outside the palette get only the background and focus rectangle.
      if (e.Index.Between(0, this._palette.Count - 1))
      {
        // Entries that are not already Rgba8Color are converted so the drawing code works with one
        // type.
        Rgba8Color rgba8Color = this._palette[e.Index] is Rgba8Color rgba ? rgba : this._palette[e.Index].ToRgba8Color();
        System.Drawing.Color color = rgba8Color.ToColor();
        // The swatch is a square inset 2 pixels, with side Bounds.Height - 5; a 20-pixel row gives
        // a 15-pixel square at (Left + 2, Top + 2).
        Rectangle rect = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, e.Bounds.Height - 5, e.Bounds.Height - 5);
        // The checker shows only under colors that are not fully opaque, making their transparency
        // visible.
        if (color.A != byte.MaxValue)
          e.Graphics.FillRectangle(this._checkerBrush, rect);
        using (Brush solidBrush = new SolidBrush(color))
          e.Graphics.FillRectangle(solidBrush, rect);
        e.Graphics.DrawRectangle(SystemPens.WindowFrame, rect);
        using (GdiContext gdiContext = new GdiContext(e.Graphics))
        {
          string text = rgba8Color.Name;
          System.Drawing.Color color1 = e.ForeColor;
          if (string.IsNullOrEmpty(text))
          {
            // Unnamed colors show channel values, with alpha first only when it is not 255: "128,
            // 255, 0, 0" for half-transparent red, "255, 0, 0" for opaque red. Unselected rows
            // draw this text in grey.
            text = rgba8Color.A != byte.MaxValue ? rgba8Color.A + ", " + rgba8Color.R + ", " + rgba8Color.G + ", " + rgba8Color.B : rgba8Color.R + ", " + rgba8Color.G + ", " + rgba8Color.B;
            if ((e.State & DrawItemState.Selected) == DrawItemState.None)
              color1 = SystemColors.GrayText;
          }
          // The text starts 4 pixels right of the swatch and is vertically centred on a single
          // line.
          gdiContext.DrawString(text, this.Font, new Rectangle(rect.Right + 4, e.Bounds.Top, e.Bounds.Width - (rect.Right + 6), e.Bounds.Height), color1, DrawTextFlags.VerticalCenter | DrawTextFlags.SingleLine | DrawTextFlags.NoPrefix);
        }
      }
      e.DrawFocusRectangle();
    }

    protected override void OnItemDrag(ListBoxItemDragEventArgs e)
    {
      // The palette move is done here, and the event is then marked cancelled before it is passed
      // to the base.
      this.MoveColor(((CancelListBoxItemDragEventArgs) e).DragIndex, e.InsertionIndex);
      e.Cancel = true;
      base.OnItemDrag(e);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      if ((e.KeyData & Keys.Control) != Keys.None && this.SelectedIndex != -1)
      {
        int offset;
        // XOR strips the Control bit, so only plain Ctrl+Up and Ctrl+Down match; any other
        // modifier leaves extra bits and falls to default.
        switch (e.KeyData ^ Keys.Control)
        {
          case Keys.Up:
            offset = -1;
            break;
          case Keys.Down:
            offset = 1;
            break;
          default:
            offset = 0;
            break;
        }
        if (offset != 0)
        {
          e.Handled = true;
          int fromIndex = this.SelectedIndex;
          int toIndex = fromIndex + offset;
          // Moves past either end are ignored but the key still counts as handled; with row 0
          // selected, Ctrl+Up gives -1 and nothing moves.
          if (toIndex >= 0 && toIndex < this._palette.Count)
            this.MoveColor(fromIndex, toIndex);
        }
      }
      base.OnKeyDown(e);
    }

    protected virtual void OnPropertyChanged(EventArgs e)
    {
      // The list is recounted and repainted before subscribers are notified, so they see the new
      // row count.
      this.UpdatePalette();
      EventHandler eventHandler = (EventHandler) this.Events[PaletteListBox._propertyChangedEvent];
      if (eventHandler == null)
        return;
      eventHandler(this, e);
    }

    private void UpdateVirtualListSize()
    {
      // A null palette gives zero rows.
      this.VirtualCount = this._palette == null ? 0 : this._palette.Count;
    }

    private void UpdatePalette()
    {
      this.StartUpdate();
      this.FinishUpdate();
      this.Invalidate();
    }

    private void MoveColor(int fromIndex, int toIndex)
    {
      // Updating silences the palette handlers while the move runs, and finally restores it even
      // if the move throws.
      this.Updating = true;
      try
      {
        this._palette.MoveColor(fromIndex, toIndex);
        this.Invalidate();
        // The application's selection and the list's own selection both follow the moved color to
        // toIndex.
        this._application.SelectedColorIndex = toIndex;
        this._application.SelectedColor = this._palette[toIndex];
        this.SelectedIndex = toIndex;
      }
      finally
      {
        this.Updating = false;
      }
    }

    private void PaletteCollectionChangedHandler(object sender, CollectionChangedEventArgs<ColorEntry> e)
    {
      // A general change repaints only the row at the application's selected index, not the whole
      // list.
      if (!this.Updating)
        this.InvalidateItem(this._application.SelectedColorIndex);
    }

    private void PaletteItemInsertedHandler(object sender, CollectionChangedEventArgs<ColorEntry> e)
    {
      // Inserts, removals and clears change only the row count, so the virtual size is
      // recalculated.
      if (!this.Updating)
        this.UpdateVirtualListSize();
    }

    private void PaletteItemRemovedHandler(object sender, CollectionChangedEventArgs<ColorEntry> e)
    {
      if (!this.Updating)
        this.UpdateVirtualListSize();
    }

    private void PaletteItemsClearedHandler(object sender, CollectionChangedEventArgs<ColorEntry> e)
    {
      if (!this.Updating)
        this.UpdateVirtualListSize();
    }
  }
}
