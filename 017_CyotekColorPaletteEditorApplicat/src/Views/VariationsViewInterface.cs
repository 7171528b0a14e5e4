/*
 * Shows a grid of variations around a base color, with a context menu that acts on the grid's
 * selected color. The grid's base color comes from the application's selected color and is updated
 * on a Refresh action or a reload request. Selection changes in the grid are pushed into the
 * menu's SelectedColor. OnInitialize hands the application to the menu, and this has to happen
 * before the menu opens, because opening reads its settings. A numeric box in the bottom panel
 * sets the grid's size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Views
{
  /// <summary>
  /// The copy-as submenu is rebuilt on each opening, so its entries always match the current color
  /// and the current settings.
  /// </summary>
  internal sealed class ColorEntryContextMenu : ContextMenuStrip
  {
    #region Fields

    private IPaletteEditorApplication _application;

    private ToolStripMenuItem _copyAsSubMenu;

    private ToolStripMenuItem _copyMenu;

    private ColorEntry _selectedColor;

    #endregion

    #region Constructors

    public ColorEntryContextMenu()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IPaletteEditorApplication PaletteApplication
    {
      get { return _application; }
      set { _application = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ColorEntry SelectedColor
    {
      get { return _selectedColor; }
      set { _selectedColor = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override ToolStripItemCollection Items
    {
      get { return base.Items; }
    }

    #endregion

    #region Methods

    protected override void OnOpening(CancelEventArgs e)
    {
      base.OnOpening(e);

      this.UpdateContextMenuItem();
    }

    private void AddColorMenu_Click(object sender, EventArgs e)
    {
      this.PaletteApplication.AddOrInsertColor(_selectedColor);
    }

    private void CopyAsMenuItem_Click(object sender, EventArgs e)
    {
      // Each submenu item's text is already the color rendered in one format, so copying the
      // sender's text copies that rendering.
      ClipboardHelpers.CopyText(((ToolStripMenuItem)sender).Text);
    }

    private void InitializeComponent()
    {
      _copyAsSubMenu = new ToolStripMenuItem(Resources.MENU_COPY_AS);

      _copyMenu = new ToolStripMenuItem(Resources.MENU_ADD_AND_ADJUST, null, this.AddColorMenu_Click);

      this.Items.AddRange(new ToolStripItem[] { _copyMenu, _copyAsSubMenu });
    }

    private void UpdateContextMenuItem()
    {
      IEnumerable<string> formats;

      // Old items are unhooked and removed on every opening, so entries never pile up across
      // openings.
      foreach (ToolStripMenuItem item in _copyAsSubMenu.DropDownItems)
      {
        item.Click -= this.CopyAsMenuItem_Click;
      }

      _copyAsSubMenu.DropDownItems.Clear();

      // With no selected color the submenu is left empty.
      if (_selectedColor == null)
      {
        return;
      }

      // Blank formats are dropped, and Distinct means a format listed twice in the settings yields
      // only one entry.
      formats = 
        from f in ((IPaletteEditorSettings)_application.Settings).CopyColorFormats
        where !string.IsNullOrWhiteSpace(f)
        select f;

      foreach (string copyColorFormat in formats.Distinct())
      {
        _copyAsSubMenu.DropDownItems.Add(new ToolStripMenuItem(ColorExtensions.ToString(_selectedColor, copyColorFormat), null, this.CopyAsMenuItem_Click));
      }

    }

    #endregion
  }


  public class VariationsViewInterface : PaletteEditorView, IActionProcessor
  {
    #region Fields

    private IContainer components;

    private Cyotek.ColorPaletteEditor.Windows.Forms.VariationsColorGrid _colorGrid;

    private ColorEntryContextMenu _contextMenuStrip;

    private IntegerUpDown _editValue;

    private Label _valueLabel;

    #endregion

    #region Constructors

    public VariationsViewInterface()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Only Refresh is handled here; any other action returns false to report that it was not
    /// processed.
    /// </summary>
    public bool Execute(ApplicationAction action)
    {
      bool result;

      switch (action)
      {
        case ApplicationAction.Refresh:
          this.RefreshView();
          result = true;
          break;

        default:
          result = false;
          break;
      }

      return result;
    }

    protected override void OnInitialize(IViewer view)
    {
      base.OnInitialize(view);

      // The cast throws InvalidCastException if the application does not implement
      // IPaletteEditorApplication.
      IPaletteEditorApplication application = (IPaletteEditorApplication)this.Application;

      _contextMenuStrip.PaletteApplication = application;

      _colorGrid.ToolTipFormat = this.Settings.ToolTipFormat;
    }

    protected override void OnReloadRequested()
    {
      base.OnReloadRequested();
      this.RefreshView();
    }

    protected override void OnSettingsChanged()
    {
      base.OnSettingsChanged();

      _colorGrid.ToolTipFormat = this.Settings.ToolTipFormat;
    }

    private void RefreshView()
    {
      ColorEntry selectedColor = this.Application.SelectedColor;
      // When nothing is selected, the grid falls back to a white base color.
      _colorGrid.BaseColor = selectedColor != null ? selectedColor : new Rgb8Color(System.Drawing.Color.White);
    }

    private void colorGrid1_SelectedColorChanged(object sender, EventArgs e)
    {
      _contextMenuStrip.SelectedColor = _colorGrid.SelectedColor;
    }

    private void editValue_ValueChanged(object sender, EventArgs e)
    {
      // One value drives both dimensions, so the grid stays square: for example, 10 gives 10 × 10
      // cells. Minimum = 1 keeps it at least 1 × 1.
      _colorGrid.Columns = _editValue.Value;
      _colorGrid.Rows = _editValue.Value;
    }

    #region IDisposable Support

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    /// <summary>
    /// The grid fills the space above a 32-pixel panel docked at the bottom. _editValue.Value is
    /// set to 10 before ValueChanged is hooked, so this first value does not reach the grid's Rows
    /// or Columns.
    /// </summary>
    private void InitializeComponent()
    {
      Panel panel1;
      Line line1;

      _colorGrid = new Cyotek.ColorPaletteEditor.Windows.Forms.VariationsColorGrid();
      _contextMenuStrip = new ColorEntryContextMenu();
      panel1 = new Panel();
      _editValue = new Cyotek.Windows.Forms.IntegerUpDown();
      _valueLabel = new Label();
      line1 = new Line();
      panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(_editValue)).BeginInit();
      this.SuspendLayout();
      // 
      // _colorGrid
      // 
      _colorGrid.BaseColor = new Rgb8Color();
      _colorGrid.ContextMenuStrip = _contextMenuStrip;
      _colorGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      _colorGrid.Location = new System.Drawing.Point(0, 0);
      _colorGrid.Name = "_colorGrid";
      _colorGrid.SelectedColor = new Rgba8Color();
      _colorGrid.Size = new System.Drawing.Size(359, 328);
      _colorGrid.TabIndex = 0;
      _colorGrid.SelectedColorChanged += new System.EventHandler(this.colorGrid1_SelectedColorChanged);
      // 
      // _contextMenuStrip
      // 
      _contextMenuStrip.Name = "_contextMenuStrip";
      _contextMenuStrip.Size = new System.Drawing.Size(150, 48);
      // 
      // panel1
      // 
      panel1.Controls.Add(_valueLabel);
      panel1.Controls.Add(line1);
      panel1.Controls.Add(_editValue);
      panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
      panel1.Location = new System.Drawing.Point(0, 328);
      panel1.Name = "panel1";
      panel1.Size = new System.Drawing.Size(359, 32);
      panel1.TabIndex = 1;
      // 
      // _editValue
      // 
      _editValue.Location = new System.Drawing.Point(39, 6);
      _editValue.Minimum = 1;
      _editValue.Name = "_editValue";
      _editValue.Size = new System.Drawing.Size(53, 20);
      _editValue.TabIndex = 1;
      _editValue.Value = 10;
      _editValue.ValueChanged += new System.EventHandler(this.editValue_ValueChanged);
      // 
      // _valueLabel
      // 
      _valueLabel.AutoSize = true;
      _valueLabel.Location = new System.Drawing.Point(3, 9);
      _valueLabel.Name = "_valueLabel";
      _valueLabel.Size = new System.Drawing.Size(30, 13);
      _valueLabel.TabIndex = 0;
      _valueLabel.Text = "Value";
      // 
      // line1
      // 
      line1.Dock = System.Windows.Forms.DockStyle.Top;
      line1.Location = new System.Drawing.Point(0, 0);
      line1.Name = "line1";
      line1.Size = new System.Drawing.Size(359, 3);
      // 
      // VariationsView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(_colorGrid);
      this.Controls.Add(panel1);
      this.Name = "VariationsView";
      this.Size = new System.Drawing.Size(359, 360);
      panel1.ResumeLayout(false);
      panel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(_editValue)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
