/*
 * Control that fills itself with a read-only, draggable grid of colors that share the hue of a
 * base color, with saturation varying across columns and lightness down rows. Setting BaseColor,
 * Columns or Rows rebuilds the colors. Resizing the control, or changing Columns or Rows,
 * recomputes cell sizes so the cells fill the display area. Picking a cell in the inner grid
 * copies its color into SelectedColor, which raises SelectedColorChanged only when the value
 * differs. Both events are kept in the control's Events list, keyed by static objects.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using ColorCollection = Cyotek.Drawing.ColorCollection;
using HslColor = Cyotek.Windows.Forms.HslColor;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  [DefaultEvent("SelectedColorChanged")]
  public class VariationsColorGrid : Control
  {
    #region Constants

    private static readonly object _selectedColorEvent = new object();

    private static readonly object _baseColorEvent = new object();

    #endregion Constants

    #region Instance Fields

    private readonly PeColorGrid _colorGrid;

    private ColorEntry _baseColor;

    private int _columns;

    private int _rows;

    private ColorEntry _selectedColor;

    private string _tooltipFormat;

    #endregion Instance Fields

    #region Constructors

    public VariationsColorGrid()
    {
      // Both colors start empty, so the UpdateGrid call below leaves the inner grid's colors unset
      // until a base color is assigned.
      _selectedColor = Rgba8Color.Empty;
      _baseColor = Rgb8Color.Empty;
      _columns = 10;
      _rows = 10;

      _colorGrid = new PeColorGrid
                   {
                     Dock = DockStyle.Fill,
                     Location = new Point(0, 0),
                     InnerMargin = Size.Empty,
                     AllowDrag = true,
                     ReadOnly = true,
                   };
      _colorGrid.SelectedIndexChanged += this.colorGrid_SelectedIndexChanged;

      this.Controls.Add(_colorGrid);

      this.UpdateGrid();
    }

    #endregion Constructors

    #region Events

    [Category("Property Changed")]
    public event EventHandler BaseColorChanged
    {
      add
      {
        this.Events.AddHandler(_baseColorEvent, value);
      }
      remove
      {
        this.Events.RemoveHandler(_baseColorEvent, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler SelectedColorChanged
    {
      add
      {
        this.Events.AddHandler(_selectedColorEvent, value);
      }
      remove
      {
        this.Events.RemoveHandler(_selectedColorEvent, value);
      }
    }

    #endregion Events

    #region Properties

    [Category("Appearance")]
    [DefaultValue(typeof(Color), "Empty")]
    public ColorEntry BaseColor
    {
      get
      {
        return _baseColor;
      }
      set
      {
        if (_baseColor != value)
        {
          _baseColor = value;

          this.OnBaseColorChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(10)]
    [Category("Appearance")]
    public int Columns
    {
      get
      {
        return _columns;
      }
      set
      {
        if (_columns != value)
        {
          _columns = value;
          // Cell sizes are recomputed for the new count before the colors are rebuilt.
          this.ResizeCells();
          this.UpdateGrid();
        }
      }
    }

    [DefaultValue(10)]
    [Category("Appearance")]
    public int Rows
    {
      get
      {
        return _rows;
      }
      set
      {
        if (_rows != value)
        {
          _rows = value;
          this.ResizeCells();
          this.UpdateGrid();
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(ColorEntry), "Empty")]
    public ColorEntry SelectedColor
    {
      get
      {
        return _selectedColor;
      }
      set
      {
        if (_selectedColor != value)
        {
          _selectedColor = value;

          this.OnSelectedColorChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(null)]
    [Category("Appearance")]
    public string ToolTipFormat
    {
      get
      {
        return _tooltipFormat;
      }
      set
      {
        if (_tooltipFormat != value)
        {
          _tooltipFormat = value;
          // The format is also passed to the inner grid.
          _colorGrid.ToolTipFormat = value;
        }
      }
    }

    #endregion Properties

    #region Methods

    protected virtual void OnBaseColorChanged(EventArgs e)
    {
      // The grid is rebuilt before handlers run, so listeners already see the new variations.
      this.UpdateGrid();

      if (this.Events[_baseColorEvent] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    protected override void OnContextMenuStripChanged(EventArgs e)
    {
      base.OnContextMenuStripChanged(e);

      // The null check covers calls made before the constructor has created _colorGrid.
      if (_colorGrid != null)
      {
        _colorGrid.CellContextMenuStrip = this.ContextMenuStrip;
      }
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      if (_colorGrid != null)
      {
        this.ResizeCells();
      }
    }

    protected virtual void OnSelectedColorChanged(EventArgs e)
    {
      if (this.Events[_selectedColorEvent] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    private void UpdateGrid()
    {
      // With an empty base color the previous colors stay in the grid unchanged.
      if (!_baseColor.IsEmpty)
      {
        Color[] variations;
        int totalColors;
        float hue;

        // With the default 10 by 10 grid, totalColors is 100. Column 3 gives saturation
        // (3*10+5)/100 = 0.35, and row 0 gives lightness (0+5)/100 = 0.05. Both factors therefore
        // run from 0.05 to 0.95 in steps of 0.1, using the middle of each band.
        totalColors = _columns * _rows;
        variations = new Color[_columns * _rows];
        hue = _baseColor.GetHue();

        for (var column = 0; column < _columns; column++)
        {
          for (var row = 0; row < _rows; row++)
          {
            double lightnessfactor, saturationfactor;
            HslColor color;

            saturationfactor = ((column * _columns) + (_columns >> 1)) / (double)totalColors;
            lightnessfactor = ((row * _rows) + (_rows >> 1)) / (double)totalColors;

            color = new HslColor(hue, saturationfactor, lightnessfactor);

            // Colors are stored row by row: index = column + columns*row, so row 1, column 2 of a
            // 10-wide grid lands at index 12.
            variations[column + (_columns * row)] = color.ToRgbColor();
          }
        }

        _colorGrid.Colors = new ColorCollection(variations);
      }
    }

    private void colorGrid_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Assigning through the property, not the field, raises SelectedColorChanged when the color
      // differs.
      this.SelectedColor = _colorGrid.SelectedColor;
    }

    private void ResizeCells()
    {
      Size size;
      int cellWidth, cellHeight;
      Rectangle displayBounds;

      // Zero or negative counts skip resizing, which also avoids dividing by zero.
      if (_columns > 0 && _rows > 0)
      {
        displayBounds = _colorGrid.DisplayRectangle;
        size = displayBounds.Size;
        cellHeight = size.Height;
        cellWidth = size.Width;

        // Integer division drops the remainder. For example, a 405-pixel-wide display over 10
        // columns gives 40-pixel cells and leaves 5 pixels unused.
        _colorGrid.CellSize = new Size(cellWidth / _columns, cellHeight / _rows);
      }
    }

    #endregion Methods
  }
}
