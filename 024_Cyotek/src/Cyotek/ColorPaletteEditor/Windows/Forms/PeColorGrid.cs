/*
 * Draws a scrollable grid of colour swatches, one cell per entry of a ColorCollection, and lets
 * the user select cells, reorder them by dragging or with Ctrl+arrow keys, and drop new colours
 * in. The ScrollControlBase base class lays out and scrolls cells from ItemCount, ItemSize and
 * Columns, then calls DrawItem for each one. The grid subscribes to the collection's
 * CollectionChanged event, which keeps ItemCount in step and repaints after every edit. When a
 * ColorPalette is assigned, its Palette becomes Colors, and moves and drops go through the
 * palette. CompareColors, when set, outlines in red any cell whose colour differs from the entry
 * at the same index.
 */
namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using Cyotek.Caching;
  using Cyotek.Drawing;
  using Cyotek.Windows.Forms;
  using ColorCollection = Cyotek.Drawing.ColorCollection;

  public class PeColorGrid : ScrollControlBase
  {
    #region Constants

    /// <summary>
    /// Marks "no cell" for SelectedIndex, HotIndex, DragIndex and the result of HitTest.
    /// </summary>
    public const int InvalidIndex = -1;

    #endregion

    #region Instance Fields

    /// <summary>
    /// Keys into the Events list for the three property-changed events below.
    /// </summary>
    private static readonly object _cellContextMenuStripChangedEvent = new object();

    private static readonly object _colorsChangedEvent = new object();

    private static readonly object _gridModeChangedEvent = new object();

    /// <summary>
    /// Holds up to 1024 solid brushes keyed by colour, so repainting does not create a new brush
    /// per cell per paint.
    /// </summary>
    private readonly FixedKeyCache<Color, Brush> _brushCache;

    private ContextMenuStrip _cellContextMenuStrip;

    private ColorPalette _colorPalette;

    private ColorCollection _colors;

    /// <summary>
    /// Reference list for change marking; null turns the comparison off.
    /// </summary>
    private ColorCollection _compareColors;

    /// <summary>
    /// Checkerboard tile that backs _transparentBrush; it lives as long as the brush made from it.
    /// </summary>
    private Bitmap _editChangeIndicator;

    /// <summary>
    /// Dotted highlight pen drawn over the selected cell when it also has focus and keyboard cues
    /// are shown.
    /// </summary>
    private Pen _emptyCellPen;

    /// <summary>
    /// Three-pixel highlight-text pen that outlines the selected cell.
    /// </summary>
    private Pen _emptyCellPen2;

    private bool _readOnly;

    private bool _showLabels;

    /// <summary>
    /// Exists only while ShowLabels is on; DrawSwatchText measures and draws with it.
    /// </summary>
    private Font _swatchFont;

    private Brush _transparentBrush;

    private ToolTip _toolTip;

    private string _toolTipFormat;

    #endregion

    #region Constructors

    public PeColorGrid()
    {
      this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

      _brushCache = new FixedKeyCache<Color, Brush>(1024)
      {
        AutoDispose = true
      };
      _colors = new ColorCollection();
      _colors.CollectionChanged += this.ColorsCollectionChanged;
      _toolTip = new ToolTip();
      this.SetupBrushesAndPens();
      // Assigning through base skips the override's change check and UpdateColumnCount; FixedSize
      // is set to false just after, so the grid starts in variable mode.
      base.Columns = 8;
      this.Overspill = 3;
      this.Padding = new Padding(1);
      this.FixedSize = false;
      // A 4-pixel white and gainsboro checker shown behind colours whose alpha is below 255.
      _editChangeIndicator = ImageBox.CreateCheckerBoxTile(4, Color.White, Color.Gainsboro);
      _transparentBrush = new TextureBrush(_editChangeIndicator);
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler CellContextMenuStripChanged
    {
      add => this.Events.AddHandler(_cellContextMenuStripChangedEvent, value);
      remove => this.Events.RemoveHandler(_cellContextMenuStripChangedEvent, value);
    }

    [Category("Property Changed")]
    public event EventHandler ColorsChanged
    {
      add => this.Events.AddHandler(_colorsChangedEvent, value);
      remove => this.Events.RemoveHandler(_colorsChangedEvent, value);
    }

    [Category("Property Changed")]
    public event EventHandler GridModeChanged
    {
      add => this.Events.AddHandler(_gridModeChangedEvent, value);
      remove => this.Events.RemoveHandler(_gridModeChangedEvent, value);
    }

    #endregion

    #region Properties

    [Category("Behavior")]
    [DefaultValue(null)]
    public ContextMenuStrip CellContextMenuStrip
    {
      get => _cellContextMenuStrip;
      set
      {
        ContextMenuStrip oldValue;

        oldValue = _cellContextMenuStrip;

        // The event is raised only when a different menu is assigned.
        if (oldValue != value)
        {
          _cellContextMenuStrip = value;

          this.OnCellContextMenuStripChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Size CellSize
    {
      get => this.ItemSize;
      set
      {
        // Switches to fixed mode first, so GridMode reads Fixed afterwards and later layout keeps
        // the explicit size.
        this.FixedSize = true;
        this.ItemSize = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ColorPalette ColorPalette
    {
      get => _colorPalette;
      set
      {
        ColorPalette oldValue;

        oldValue = _colorPalette;

        if (oldValue != value)
        {
          _colorPalette = value;

          // The grid then edits the palette's own collection, so changes appear in both.
          this.Colors = value.Palette;
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ColorCollection Colors
    {
      get => _colors;
      set
      {
        // A null assignment becomes an empty collection, so _colors is never null after this
        // setter.
        value = value ?? new ColorCollection();

        ColorCollection oldValue;

        oldValue = _colors;

        if (oldValue != value)
        {
          // Unhooks the old collection so its later edits no longer repaint this grid.
          if (_colors != null)
          {
            _colors.CollectionChanged -= this.ColorsCollectionChanged;
          }

          _colors = value;

          _colors.CollectionChanged += this.ColorsCollectionChanged;

          // Old indices mean nothing in the new collection, so selection and scroll position are
          // reset and ItemCount is recomputed for layout.
          this.SelectedIndex = PeColorGrid.InvalidIndex;
          this.ItemCount = _colors.Count;
          this.TopItem = 0;
          this.Invalidate();

          this.OnColorsChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(8)]
    public override int Columns
    {
      get => base.Columns;
      set
      {
        int oldValue;

        oldValue = base.Columns;

        if (oldValue != value)
        {
          base.Columns = value;

          // Only changes cell size in fixed mode; in variable mode the base handles the new column
          // count.
          this.UpdateColumnCount();
        }
      }
    }

    public ColorCollection CompareColors
    {
      get => _compareColors;
      // Repaints on every assignment, even the same list, because its contents may have changed.
      set
      {
        _compareColors = value;

        this.Invalidate();
      }
    }

    [Category("Appearance")]
    [DefaultValue(GridMode.Variable)]
    public GridMode GridMode
    {
      // Has no field of its own; it is derived entirely from FixedSize.
      get => this.FixedSize ? GridMode.Fixed : GridMode.Variable;
      set
      {
        if (this.GridMode != value)
        {
          this.FixedSize = value == GridMode.Fixed;
          // Entering fixed mode recomputes square cells from the current width.
          this.UpdateColumnCount();

          this.OnGridModeChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(typeof(Padding), "1, 1, 1, 1")]
    public new Padding Padding
    {
      get => base.Padding;
      set => base.Padding = value;
    }

    [DefaultValue(false)]
    [Category("Behavior")]
    public bool ReadOnly
    {
      get => _readOnly;
      // Checked by OnDragDrop here; when true, drops are ignored.
      set
      {
        if (_readOnly != value)
        {
          _readOnly = value;
        }
      }
    }

    /// <summary>
    /// Returns Rgba8Color.Empty when nothing is selected.
    /// </summary>
    [Browsable(false)]
    public ColorEntry SelectedColor => this.SelectedIndex == PeColorGrid.InvalidIndex
                                         ? Rgba8Color.Empty
                                         : _colors[this.SelectedIndex];

    [Category("Appearance")]
    [DefaultValue(false)]
    public bool ShowLabels
    {
      get => _showLabels;
      set
      {
        if (_showLabels != value)
        {
          _showLabels = value;
          _swatchFont = value ? new Font("", 6) : null;

          this.Invalidate();
        }
      }
    }

    [Browsable(false)]
    [DefaultValue(null)]
    public string ToolTipFormat
    {
      get => _toolTipFormat;
      set => _toolTipFormat = value;
    }

    [Browsable(false)]
    public int TotalItems => this.ItemCount;
    
    /// <summary>
    /// Matches the DefaultValue on Padding so the designer does not serialize a one-pixel padding.
    /// </summary>
    protected override Padding DefaultPadding => new Padding(1);

    #endregion

    #region Methods
    
    /// <summary>
    /// Applies editor settings as one batched update. In fixed mode CellSize already turns
    /// FixedSize on, so the later GridMode assignment sees no change and keeps the configured
    /// swatch size instead of recomputing it from the width.
    /// </summary>
    public static void SetupColorGrid(PeColorGrid grid, IPaletteEditorSettings settings)
    {
      grid.BeginUpdate();
      grid.InnerMargin = new Size(4, 4);

      if (settings.GridMode != GridMode.Variable)
      {
        grid.CellSize = new Size(settings.SwatchWidth, settings.SwatchHeight);
      }
      else
      {
        grid.Columns = settings.GridColumns;
      }

      grid.GridMode = settings.GridMode;

      grid.ToolTipFormat = settings.ToolTipFormat;
      grid.EndUpdate();
    }

    public Point GetCellLocation(int index)
    {
      return this.GetItemBounds(index).Location;
    }

    public void Navigate(int column, int row)
    {
      // Row-major index: with 8 columns, column 2 of row 3 gives 2 + 3 * 8 = 26.
      this.SelectedIndex = column + row * this.Columns;
    }

    /// <summary>
    /// Builds a cursor-sized bitmap filled with the dragged cell's colour, with its hotspot at the
    /// top-left; the bitmap is disposed once the cursor has been made from it.
    /// </summary>
    protected override Cursor CreateDragCursor()
    {
      Cursor result;

      using (Bitmap image = new Bitmap(SystemInformation.CursorSize.Width, SystemInformation.CursorSize.Height))
      {
        using (Graphics g = Graphics.FromImage(image))
        {
          g.Clear(_colors[this.DragIndex].ToColor());
        }

        result = CustomCursor.CreateCursor(image, 0, 0);
      }

      return result;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        _toolTip?.Dispose();

        _toolTip = null;

        _swatchFont?.Dispose();

        _swatchFont = null;

        _transparentBrush?.Dispose();

        _transparentBrush = null;
      }

      _editChangeIndicator?.Dispose();

      _editChangeIndicator = null;

      base.Dispose(disposing);
    }

    /// <summary>
    /// Paint order matters: the checker goes first so translucent colours show it through, then the
    /// colour, then labels, then the comparison outline, then the hot or selected outline on top. A
    /// hot cell gets the hot outline instead of the selected one.
    /// </summary>
    protected override void DrawItem(DrawItemEventArgs e)
    {
      Rectangle outline;
      Rectangle cell;
      Color color;
      bool invert;

      cell = e.Bounds;

      outline = cell.Resize(-1);

      #region Cell

      color = _colors[e.Index].ToColor();
      // Dark swatches get white label text and light ones black, so the text stays readable.
      invert = IsDark(color);

      if (color.A != 255)
      {
        e.Graphics.FillRectangle(_transparentBrush, cell);
      }

      e.Graphics.FillRectangle(this.GetCachedBrush(color), cell);

      if (_showLabels)
      {
        this.DrawSwatchText(e.Graphics, color, e.Bounds, invert ? Color.White : Color.Black, false);
      }

      #endregion

      this.DrawOutline(e);

      #region Outline

      if ((e.State & DrawItemState.HotLight) != 0)
      {
        e.Graphics.DrawRectangle(SystemPens.Highlight, outline);
        e.Graphics.DrawRectangle(SystemPens.HighlightText, Rectangle.Inflate(outline, -1, -1));
      }
      else if ((e.State & DrawItemState.Selected) != 0)
      {
        e.Graphics.DrawRectangle(_emptyCellPen2, outline);

        if ((e.State & DrawItemState.Focus) != 0 && this.ShowKeyboardCues)
        {
          e.Graphics.DrawRectangle(_emptyCellPen, outline);
        }
      }

      #endregion
    }

    /// <summary>
    /// Carries both the source index and the ColorEntry; OnDragDrop reads the entry, and a drop
    /// from inside this grid is recognised by a valid DragIndex.
    /// </summary>
    protected override object GetDragData()
    {
      DataObject result;

      result = new DataObject();
      result.SetData(this.DragIndex);
      result.SetData(typeof(ColorEntry), this.Colors[this.DragIndex]);

      return result;
    }

    protected virtual void OnCellContextMenuStripChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler) this.Events[_cellContextMenuStripChangedEvent];

      handler?.Invoke(this, e);
    }

    protected virtual void OnColorsChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler) this.Events[_colorsChangedEvent];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Three outcomes: a drag that started in this grid is moved only when the effect includes
    /// Move; an outside colour dropped on empty space is appended; one dropped on a cell is
    /// inserted there. For example, dropping on cell 2 of five inserts at 2, shifts the old 2 to 3
    /// and selects 2.
    /// </summary>
    protected override void OnDragDrop(DragEventArgs drgevent)
    {
      base.OnDragDrop(drgevent);

      if (!this.ReadOnly)
      {
        if (drgevent.Data.GetDataPresent<ColorEntry>())
        {
          ColorEntry color;

          color = drgevent.Data.GetData<ColorEntry>();

          if (color != null)
          {
            int newIndex;

            newIndex = this.HitTest(this.DropLocation);

            if (this.DragIndex != PeColorGrid.InvalidIndex)
            {
              if ((drgevent.Effect & DragDropEffects.Move) != 0)
              {
                this.MoveCell(this.DragIndex, newIndex);
                this.SelectedIndex = newIndex;
              }
            }
            else if (newIndex == PeColorGrid.InvalidIndex)
            {
              this.ColorPalette.Add(color);
              this.SelectedIndex = this.ColorPalette.Count - 1;
            }
            else
            {
              this.ColorPalette.Insert(newIndex, color);
              this.SelectedIndex = newIndex;
            }
          }
        }
      }
    }

    protected virtual void OnGridModeChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler) this.Events[_gridModeChangedEvent];

      handler?.Invoke(this, e);
    }

    protected override void OnHotIndexChanged(EventArgs e)
    {
      base.OnHotIndexChanged(e);

      // Keeps the tooltip in step with the cell under the mouse.
      this.UpdateToolTip();
    }

    /// <summary>
    /// Ctrl+arrow moves the selected colour one cell, and only while AllowDrag is on. With 8
    /// columns, Ctrl+Down from 10 targets 18; if there are only 15 colours, 18 is out of range and
    /// nothing moves. Ctrl+Left from 8 gives 7, so the colour wraps to the end of the previous row.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      bool control;

      base.OnKeyDown(e);

      control = (e.KeyData & Keys.Control) != 0;

      if (control && this.AllowDrag)
      {
        int verticalMovement;
        int horizontalMovement;

        horizontalMovement = 0;
        verticalMovement = horizontalMovement;

        // Control is masked out so the arrow keys match; any other modifier, such as Shift,
        // matches no case and nothing moves.
        switch (e.KeyData & ~Keys.Control)
        {
          case Keys.Left:
            horizontalMovement = -1;
            break;

          case Keys.Up:
            verticalMovement = -1;
            break;

          case Keys.Right:
            horizontalMovement = +1;
            break;

          case Keys.Down:
            verticalMovement = +1;
            break;
        }

        if (horizontalMovement != 0 || verticalMovement != 0)
        {
          int selectedIndex;
          int newIndex;

          selectedIndex = this.SelectedIndex;
          newIndex = selectedIndex + horizontalMovement + verticalMovement * this.Columns;

          if (selectedIndex != PeColorGrid.InvalidIndex && newIndex >= 0 && newIndex < _colors.Count)
          {
            this.MoveCell(selectedIndex, newIndex);
            this.SelectedIndex = newIndex;
          }
        }
      }
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);

      // The keyboard context-menu key opens the cell menu at the selected cell's top-left corner
      // rather than at the mouse position.
      if (!e.Handled && e.KeyData.IsContextMenuHotKey() && this.SelectedIndex != InvalidIndex)
      {
        this.CellContextMenuStrip?.Show(this, this.GetCellLocation(this.SelectedIndex));
      }
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
      base.OnMouseClick(e);

      // A right click opens the cell menu at the mouse point only while some cell is selected.
      if (e.Button == MouseButtons.Right && this.SelectedIndex != InvalidIndex)
      {
        if (this.CellContextMenuStrip != null)
        {
          this.CellContextMenuStrip.Show(this, e.Location);
        }
      }
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      // Keeps fixed-mode cells scaled to the new width.
      this.UpdateColumnCount();
    }

    protected override void OnSystemColorsChanged(EventArgs e)
    {
      base.OnSystemColorsChanged(e);

      // Pens are rebuilt because they capture system colours when created.
      this.SetupBrushesAndPens();

      this.Invalidate();
    }

    /// <summary>
    /// Dark when the weighted sum is below 130: white gives 255 (light), pure blue 0.30 * 255 =
    /// 76.5 (dark), pure green 0.59 * 255 = 150.45 (light).
    /// </summary>
    private static bool IsDark(Color color)
    {
      return 0.11 * color.R + 0.59 * color.G + 0.30 * color.B < 130;
    }

    private void ColorsCollectionChanged(object sender, CollectionChangedEventArgs<ColorEntry> e)
    {
      // Every edit of the collection resizes the scroll range and repaints.
      this.ItemCount = _colors.Count;

      this.Invalidate();
    }

    /// <summary>
    /// Compares each cell's ARGB with the compare list's entry at the same index. An index past the
    /// end of the compare list is compared against Color.Empty. A differing cell gets a red border
    /// and, with labels on, the original RGB values right-aligned.
    /// </summary>
    private void DrawOutline(DrawItemEventArgs e)
    {
      int index;
      Color newColor;

      index = e.Index;
      newColor = _colors[index].ToColor();

      if (_compareColors != null)
      {
        Color originalColor;

        originalColor = _compareColors.Count > index ? _compareColors[index].ToColor() : Color.Empty;

        if (_compareColors.Count < index || newColor.ToArgb() != originalColor.ToArgb())
        {
          e.Graphics.DrawRectangle(System.Drawing.Pens.Red, e.Bounds);

          if (_showLabels)
          {
            this.DrawSwatchText(e.Graphics, originalColor, e.Bounds, IsDark(newColor) ? Color.White : Color.Red, true);
          }
        }
      }
    }

    /// <summary>
    /// Stacks R, G and B on three lines inset 2 pixels, each line as tall as "999" measures. The
    /// swatch colour is used as the text background so the text blends into the cell.
    /// </summary>
    private void DrawSwatchText(Graphics graphics, Color color, Rectangle swatchRectangle, Color textColour, bool alignRight)
    {
      TextFormatFlags flags;
      Size measure;
      int height;
      int width;
      int left;
      int top;

      left = swatchRectangle.X + 2;
      top = swatchRectangle.Y + 2;
      width = swatchRectangle.Width - 4;

      measure = TextRenderer.MeasureText(graphics, "999", _swatchFont);

      height = measure.Height;

      flags = TextFormatFlags.SingleLine | TextFormatFlags.NoPadding;

      if (alignRight)
      {
        flags |= TextFormatFlags.Right;
      }

      TextRenderer.DrawText(graphics, color.R.ToString(), _swatchFont, new Rectangle(left, top, width, height), textColour, color, flags);
      TextRenderer.DrawText(graphics, color.G.ToString(), _swatchFont, new Rectangle(left, top + height, width, height), textColour, color, flags);
      TextRenderer.DrawText(graphics, color.B.ToString(), _swatchFont, new Rectangle(left, top + height * 2, width, height), textColour, color, flags);
    }

    private Brush GetCachedBrush(Color color)
    {
      Brush result;

      // Creates and caches a brush only on a miss, so each distinct colour gets one brush.
      if (!_brushCache.TryGetValue(color, out result))
      {
        result = new SolidBrush(color);
        _brushCache.Add(color, result);
      }

      return result;
    }

    /// <summary>
    /// Goes through the palette when there is one, otherwise removes and reinserts in Colors.
    /// Moving 2 to 5 removes index 2 first, so 5 is counted in the shortened list. BeginUpdate and
    /// EndUpdate batch the redraw.
    /// </summary>
    private void MoveCell(int sourceIndex, int destIndex)
    {
      this.BeginUpdate();

      if (this.ColorPalette != null)
      {
        this.ColorPalette.MoveColor(sourceIndex, destIndex);
      }
      else
      {
        Cyotek.Drawing.ColorEntry color;

        color = this.Colors[sourceIndex];

        this.Colors.RemoveAt(sourceIndex);
        this.Colors.Insert(destIndex, color);
      }

      this.EndUpdate();
    }

    /// <summary>
    /// Called at construction and whenever system colours change.
    /// </summary>
    private void SetupBrushesAndPens()
    {
      _emptyCellPen2 = new Pen(SystemColors.HighlightText, 3f);
      _emptyCellPen = new Pen(SystemColors.Highlight)
      {
        DashStyle = System.Drawing.Drawing2D.DashStyle.Dot
      };
    }
    
    /// <summary>
    /// Fixed mode only: square cells sized to fill the width, e.g. a 200-pixel display width with 8
    /// columns gives 25-pixel cells; integer division drops any remainder.
    /// </summary>
    private void UpdateColumnCount()
    {
      if (this.FixedSize && this.Columns > 0)
      {
        var rect = this.DisplayRectangle;
        var size = rect.Width / this.Columns;
        this.ItemSize = new Size(size, size);
      }
    }

    private void UpdateToolTip()
    {
      if (this.HotIndex == PeColorGrid.InvalidIndex)
      {
        _toolTip.RemoveAll();
      }
      else
      {
        string format;

        // Falls back to the resource default format when ToolTipFormat is null.
        format = _toolTipFormat
                 ?? SR.PaletteEditor_ToolTip_DefaultFormatSpecifier;

        _toolTip.SetToolTip(this, Cyotek.ColorPaletteEditor.ColorExtensions.ToString(_colors[this.HotIndex], format));
      }
    }

    #endregion
  }
}
