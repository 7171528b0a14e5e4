/*
 * A group box that shows one HSL colour scheme as a small wheel beside a read-only grid of its
 * colours, with a button that copies those colours into the application's current palette.
 * Assigning Selection pushes the scheme into the wheel and grid, then resizes the panel to fit.
 * Selection changes in the grid are re-raised as SelectedColorChanged. Layout is recomputed
 * whenever the font, padding, parent, size or caption changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ColorPaletteEditor.Windows.Forms;
using Cyotek.Windows.Forms;
using GroupBox = Cyotek.Windows.Forms.GroupBox;

namespace Cyotek.ColorPaletteEditor.ApplicationServices
{
  [DefaultEvent("SelectedColorChanged")]
  internal class PaletteEditorPanel : GroupBox
  {
    #region Fields

    private PeColorGrid _grid;

    private Button _importButton;

    private SchemeColorWheel _wheel;

    private HslPalette _selection;

    #endregion Fields

    #region Events

    #region SelectedColorChanged

    /// <summary>
    /// Key under which subscribers are stored in the inherited Events list, so the panel holds no
    /// delegate field of its own.
    /// </summary>
    private static readonly object _selectedColorChangedEventKey = new object();

    /// <summary>
    /// Occurs when the selected color of the grid changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler SelectedColorChanged
    {
      add => Events.AddHandler(_selectedColorChangedEventKey, value);
      remove => Events.RemoveHandler(_selectedColorChangedEventKey, value);
    }

    #endregion SelectedColorChanged

    #endregion Events

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PeColorGrid ColorGrid => _grid;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public HslPalette Selection
    {
      get { return _selection; }
      set
      {
        // The value must not be null, as its members are read straight away to feed the wheel and
        // the grid.
        _selection = value;

        _wheel.Scheme = value;
        _wheel.Color = value.CurrentColor.ToRgbColor();
        _grid.Colors = value.ToColorCollection();

        LayoutChildControls();
      }
    }

    [Category("Behavior")]
    [DefaultValue(typeof(ContextMenuStrip), null)]
    public ContextMenuStrip GridContextMenu
    {
      get { return _grid.CellContextMenuStrip; }
      set { _grid.CellContextMenuStrip = value; }
    }
    #endregion

    #region Constructors

    public PaletteEditorPanel()
    {
      // Child controls exist only at run time; in the designer the fields stay null and
      // LayoutChildControls does nothing.
      if (!this.IsDesignTime())
      {
        // setup grid
        _grid = new PeColorGrid
        {
          AllowDrag = true,
          ReadOnly = true
        };
        // Settings are null when no ServiceManager is current, and that null is passed on as is.
        PeColorGrid.SetupColorGrid(_grid, (IPaletteEditorSettings)ServiceManager.Current?.Settings);
        _grid.SelectedIndexChanged += Grid_SelectedIndexChanged;

        // setup wheel
        _wheel = new SchemeColorWheel
        {
          Enabled = false,
          SelectionSize = 4,
          SecondarySelectionSize = 3,
          ShowCenterLines = true,
          ColorStep = 10,
        };

        _importButton = new Button
        {
          Text = this.IsDesignTime() ? "Import" : TranslationProvider.Translate("Import")
        };

        _importButton.Click += ImportButton_Click;

        Controls.Add(_wheel);
        Controls.Add(_grid);
        Controls.Add(_importButton);

        // Done after the button exists, since the width depends on its translated text.
        UpdateImportButtonWidth();
      }
    }

    #endregion Constructors

    #region Overridden Members

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        Controls.Remove(_grid);
        Controls.Remove(_importButton);

        // Handlers are detached before each child is disposed and its field cleared.
        _grid.SelectedIndexChanged -= Grid_SelectedIndexChanged;
        _grid.Dispose();
        _grid = null;

        _importButton.Click -= ImportButton_Click;
        _importButton.Dispose();
        _importButton = null;
      }

      base.Dispose(disposing);
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      UpdateImportButtonWidth();
      LayoutChildControls();
    }

    protected override void OnPaddingChanged(EventArgs e)
    {
      base.OnPaddingChanged(e);

      LayoutChildControls();
    }

    protected override void OnParentChanged(EventArgs e)
    {
      base.OnParentChanged(e);

      LayoutChildControls();
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      LayoutChildControls();
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      LayoutChildControls();
    }

    protected virtual void LayoutChildControls()
    {
      if (_grid != null)
      {
        // One grid row's height plus the grid's vertical padding, so the wheel is a square one row
        // tall; with padding 4, cell height 16 and margin 2 this gives 22, and the grid starts 25
        // pixels to the right.
        int size = _grid.Padding.Vertical + _grid.CellSize.Height + _grid.InnerMargin.Height;
        Rectangle rect = DisplayRectangle;

        _wheel.SetBounds(rect.Left, rect.Top, size, size);

        _grid.SetBounds(rect.Left + size + 3, rect.Top, rect.Width - (size + 3), rect.Height);

        // Only X, Y and Height are set, so the button keeps its measured width and fills the
        // caption band above the display rectangle at the right edge.
        _importButton.SetBounds(rect.Right - _importButton.Width, 0, 0, rect.Top, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Height);

        int rows = _grid.Rows;

        // Shrinks the grid to exactly its rows; with padding 4, 3 rows of 16 plus 2 give 58.
        _grid.Height = _grid.Padding.Vertical + (rows * (_grid.CellSize.Height + _grid.InnerMargin.Height));

        // The panel's own height follows the grid, so it grows or shrinks with the scheme's colour
        // count.
        Height = _grid.Bottom + Padding.Bottom;
      }
    }

    #endregion Overridden Members

    #region Event Handlers

    private void ImportButton_Click(object sender, EventArgs e)
    {
      IPaletteEditorApplication application = ServiceManager.Current.GetService<IPaletteEditorApplication>();
      ColorPalette palette = application.Palette;
      // Chooses between inserting the grid colours at the application's selected index and
      // appending them to the palette's end.
      if (application.SelectedColorIndex != -1 || application.SelectedColorIndex >= application.Palette.Count - 1)
      {
        // The action name wraps the panel's caption between two resource strings.
        palette.InsertRange(application.SelectedColorIndex, _grid.Colors, true, Resources.GenericPaletteActionName + Text + Resources.RightBracket);
      }
      else
      {
        palette.AddRange(_grid.Colors, true, Resources.GenericPaletteActionName + Text + Resources.RightBracket);
      }
    }

    private void Grid_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The grid's event args are forwarded unchanged.
      OnSelectedColorChanged(e);
    }

    #endregion Event Handlers

    #region Protected Members

    protected virtual void OnSelectedColorChanged(EventArgs e)
    {
      // Null when nobody has subscribed, hence the conditional invoke.
      EventHandler handler = (EventHandler)Events[_selectedColorChangedEventKey];

      handler?.Invoke(this, e);
    }

    #endregion Protected Members

    #region Private Members

    private void UpdateImportButtonWidth()
    {
      // The button uses a 6 point font of the panel's family, and its width is the measured text
      // plus 10 pixels.
      Font fnt = FontFactory.Create(this.Font.FontFamily, 6f);

      _importButton.Font = fnt;
      _importButton.Width = TextRenderer.MeasureText(_importButton.Text, fnt).Width + 10;
    }

    #endregion Private Members
  }
}
