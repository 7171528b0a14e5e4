/*
 * Lets the user edit one palette color in a modal dialog. The constructor seeds the color editor,
 * the variations grid and two preview boxes from the given entry. An edit in the editor updates
 * the current preview and rebases the variations grid, while picking a variation updates only the
 * preview. OK builds NewColor from the original entry's name and the current preview color, and
 * Cancel closes without assigning it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
#pragma warning disable CA1303 // Do not pass literals as localized parameters

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  public class EditSwatchDialog : Dialog
  {
    #region Instance Fields

    /// <summary>
    /// Kept so that OK can reuse its name. The second preview box shows this color and is never
    /// updated afterwards.
    /// </summary>
    private readonly ColorEntry _originalSwatch;

    private ColorEntry _newColor;

    private IContainer _components;

    private TabList _controlTabs;

    private ColorEditor _editColor;

    private ColorBox _swatchColor;

    private Button _okButton;

    private Button _cancelButton;

    private VariationsColorGrid _variationsColorGrid;

    private TabListPage _colorEditorTab;

    private TabListPage _variationsColorGridTab;

    private ColorBox _originalColor;

    #endregion

    #region Constructors

    public EditSwatchDialog()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Chains to the parameterless constructor so the controls exist before they are assigned. Both
    /// settings and swatch are dereferenced, so neither may be null.
    /// </summary>
    public EditSwatchDialog(IPaletteEditorSettings settings, ColorEntry swatch)
      : this()
    {
      this.Settings = settings;

      this._originalSwatch = swatch;
      Color color = this._originalSwatch.ToColor();

      this._editColor.Color = color;
      this._variationsColorGrid.BaseColor = this._originalSwatch;
      this._swatchColor.Color = color;
      this._originalColor.Color = color;

      this._editColor.ShowAlphaChannel = settings.EnableAlphaEditing;
    }
    #endregion

    #region Private Methods

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      this._editColor.Focus();
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void EditColor_ColorChanged(object sender, EventArgs e)
    {
      Color color = this._editColor.Color;

      this._swatchColor.Color = color;
      // Rebasing makes the variations follow the color being edited.
      this._variationsColorGrid.BaseColor = new Rgba8Color(color);
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
      // The preview holds whichever color the editor or the variations grid set last.
      this._newColor = new Rgba8Color(this._originalSwatch.Name, this._swatchColor.Color);
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void VariationsColorGrid_SelectedColorChanged(object sender, EventArgs e)
    {
      // The editor keeps its own value, so a later edit in the editor replaces the chosen
      // variation.
      Color color = this._variationsColorGrid.SelectedColor.ToColor();

      this._swatchColor.Color = color;
    }
    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ColorEntry NewColor
    {
      get { return this._newColor; }
      set { this._newColor = value; }
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this._components != null))
      {
        this._components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._variationsColorGrid = new VariationsColorGrid();
      this._swatchColor = new ColorBox();
      this._okButton = new Button();
      this._cancelButton = new Button();
      this._controlTabs = new TabList();
      this._colorEditorTab = new TabListPage();
      this._editColor = new ColorEditor();
      this._variationsColorGridTab = new TabListPage();
      this._originalColor = new ColorBox();
      this._controlTabs.SuspendLayout();
      this._colorEditorTab.SuspendLayout();
      this._variationsColorGridTab.SuspendLayout();
      this.SuspendLayout();
      // 
      // _controlTabs
      // 
      this._controlTabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._controlTabs.Controls.Add(this._colorEditorTab);
      this._controlTabs.Controls.Add(this._variationsColorGridTab);
      this._controlTabs.Location = new Point(12, 12);
      this._controlTabs.Name = "_controlTabs";
      this._controlTabs.Size = new Size(451, 424);
      this._controlTabs.TabIndex = 0;
      // 
      // _colorEditorTab
      // 
      this._colorEditorTab.Controls.Add(this._editColor);
      this._colorEditorTab.Name = "_colorEditorTab";
      this._colorEditorTab.Size = new Size(293, 416);
      this._colorEditorTab.Text = "Color Editor";
      // 
      // _editColor
      // 
      this._editColor.Color = Color.FromArgb(0, 0, 0);
      this._editColor.Dock = DockStyle.Top;
      this._editColor.Location = new Point(0, 0);
      this._editColor.Name = "_editColor";
      this._editColor.ShowAlphaChannel = false;
      this._editColor.Size = new Size(293, 248);
      this._editColor.TabIndex = 0;
      this._editColor.ColorChanged += this.EditColor_ColorChanged;
      // 
      // _variationsColorGridTab
      // 
      this._variationsColorGridTab.Controls.Add(this._variationsColorGrid);
      this._variationsColorGridTab.Name = "_variationsColorGridTab";
      this._variationsColorGridTab.Size = new Size(293, 416);
      this._variationsColorGridTab.Text = "Variations";
      // 
      // _variationsColorGrid
      // 
      this._variationsColorGrid.BaseColor = new Rgb8Color();
      this._variationsColorGrid.Dock = DockStyle.Fill;
      this._variationsColorGrid.Location = new Point(0, 0);
      this._variationsColorGrid.Name = "_variationsColorGrid";
      this._variationsColorGrid.SelectedColor = new Rgb8Color();
      this._variationsColorGrid.Size = new Size(293, 416);
      this._variationsColorGrid.TabIndex = 0;
      this._variationsColorGrid.Text = "VariationsColorGrid";
      this._variationsColorGrid.SelectedColorChanged += this.VariationsColorGrid_SelectedColorChanged;
      // 
      // _swatchColor
      // 
      this._swatchColor.Location = new Point(469, 368);
      this._swatchColor.Name = "_swatchColor";
      this._swatchColor.Size = new Size(75, 31);
      this._swatchColor.TabIndex = 1;
      this._swatchColor.TabStop = false;
      // 
      // _okButton
      // 
      this._okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this._okButton.Location = new Point(469, 12);
      this._okButton.Name = "_okButton";
      this._okButton.Size = new Size(75, 23);
      this._okButton.TabIndex = 1;
      this._okButton.Text = "&OK";
      this._okButton.UseVisualStyleBackColor = true;
      this._okButton.Click += this.OkButton_Click;
      // 
      // _cancelButton
      // 
      this._cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this._cancelButton.DialogResult = DialogResult.Cancel;
      this._cancelButton.Location = new Point(469, 41);
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new Size(75, 23);
      this._cancelButton.TabIndex = 2;
      this._cancelButton.Text = "&Cancel";
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += this.CancelButton_Click;
      // 
      // _originalColor
      // 
      this._originalColor.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._originalColor.Location = new Point(469, 405);
      this._originalColor.Name = "_originalColor";
      this._originalColor.Size = new Size(75, 31);
      this._originalColor.TabIndex = 2;
      this._originalColor.TabStop = false;
      // 
      // EditSwatchDialog
      // 
      this.AcceptButton = this._okButton;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.CancelButton = this._cancelButton;
      this.ClientSize = new Size(556, 448);
      this.Controls.Add(this._originalColor);
      this.Controls.Add(this._swatchColor);
      this.Controls.Add(this._cancelButton);
      this.Controls.Add(this._okButton);
      this.Controls.Add(this._controlTabs);
      this.Name = "EditSwatchDialog";
      this.Text = "Edit Color";
      this._controlTabs.ResumeLayout(false);
      this._colorEditorTab.ResumeLayout(false);
      this._variationsColorGridTab.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
