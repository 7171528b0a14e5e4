/*
 * Edits a GridSchemeProperty using a grid size list, a preset list, a grid preview and two colour
 * buttons. Attach fills the size list from ImageBoxGridScale and the presets from the default grid
 * scheme collection, then selects the entries that match the property's current values. Every
 * selection or colour change runs UpdatePreview, which reloads the selected preset, pushes its two
 * colours into the preview and buttons, and writes the grid size and scheme name back to the
 * property. The Property setter must run before Attach, and it also sets Enabled from the
 * property's dependency.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.PropertySystem;
using Cyotek.GifAnimator.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices.PropertySystem.Editors
{
  [ToolboxItem(false)]
  public class GridSchemePropertyEditor : UserControl, IPropertyEditor
  {
    #region Fields

    /// <summary>
    /// The property being edited. The Property setter fills it and Attach reads its scheme name and
    /// grid size, so it must be set before Attach runs.
    /// </summary>
    private GridSchemeProperty _property;

    /// <summary>
    /// Scheme looked up from the default collection on each UpdatePreview; the colour handlers
    /// write into it before refreshing.
    /// </summary>
    private Drawing.Design.GridScheme _scheme;

    private IPropertyEditorHost _editorHost;

    private IContainer components;

    private ImageComboBox _modeList;

    private Label _modeLabel;

    private ImageComboBox _presetCombo;

    private Label _presetLabel;

    private ImageBox _preview;

    private ColorButton _lightColor;

    private ColorButton _whiteColor;

    #endregion

    #region Constructors

    public GridSchemePropertyEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    protected IPropertyEditorHost Host
    {
      get { return _editorHost; }
      set { _editorHost = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Always reports valid. Subclasses can override this to reject input, and
    /// IPropertyEditor.IsValid forwards here.
    /// </summary>
    protected virtual bool IsValid()
    {
      return true;
    }

    // dependency handling
    protected virtual void OnDependencyChanged()
    {
      // Enabled when there is no dependency, or when the dependency is a BooleanProperty whose
      // value is true. A dependency of any other type always disables the editor.
      this.Enabled = (this.Property.DependsOn == null ||
                      (this.Property.DependsOn is BooleanProperty && ((BooleanProperty) this.Property.DependsOn).Value));
    }

    /// <summary>
    /// Raises the <see cref="E:Resize"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnResize(EventArgs e)
    {
      int left;
      int previewLeft;

      base.OnResize(e);

      try
      {
        // With the designer sizes, the label left is 4 and the list's right edge is 198, so the
        // preview starts at 214. At a width of 314 the colour buttons sit at 287 and the preview
        // is 69 wide, leaving 4-pixel margins.
        left = _modeLabel.Left;
        previewLeft = _modeList.Right + (left * 4);

        _lightColor.Left = this.ClientSize.Width - (left + _lightColor.Width);
        _whiteColor.Left = _lightColor.Left;
        _preview.Left = previewLeft;
        _preview.Width = _lightColor.Left - (previewLeft + left);
      }
      catch
      {
        // Lazy with control sizes
      }
    }

    private void List_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.UpdatePreview();
    }

    private void LightColor_ColorChanged(object sender, EventArgs e)
    {
      _scheme.Color1 = _lightColor.Color;
      this.UpdatePreview();
    }

    private void ModeCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.UpdatePreview();
    }

    private void UpdatePreview()
    {
      // SelectedIndex is -1 while a list has no selection, so nothing is read or written back
      // until both a preset and a grid size are chosen.
      if (_modeList.SelectedIndex != -1 && _presetCombo.SelectedIndex != -1)
      {
        ImageComboItem item;

        item = (ImageComboItem) _presetCombo.SelectedItem;
        // Preset items carry the scheme name as their Key (set in Attach), so this lookup is by
        // name.
        _scheme = Drawing.Design.GridSchemeCollection.Default[item.Key];

        _preview.BeginUpdate();
        // The cast relies on each mode item's Tag holding an ImageBoxGridScale value, the same
        // value Attach matches with FindItemByTag.
        _preview.GridScale = (ImageBoxGridScale) ((ImageComboItem) _modeList.SelectedItem).Tag;
        _preview.GridColor = _scheme.Color1;
        _preview.GridColorAlternate = _scheme.Color2;
        _preview.EndUpdate();
        _lightColor.Color = _scheme.Color1;
        _whiteColor.Color = _scheme.Color2;
        // Writes the chosen grid size and scheme name back to the property, so every complete
        // selection updates it at once.
        _property.GridSize = _preview.GridScale;

        _property.SchemeName = _scheme.Name;
      }
    }

    private void WhiteColor_ColorChanged(object sender, EventArgs e)
    {
      _scheme.Color2 = _whiteColor.Color;
      this.UpdatePreview();
    }

    // sync gui with current property value
    void IPropertyEditor.Attach(IPropertyEditorHost host)
    {
      this.Host = host;

      _modeList.PopulateFromEnum(typeof(ImageBoxGridScale));

      _presetCombo.BeginUpdate();
      // Clearing first keeps a repeated Attach from adding the presets twice.
      _presetCombo.Items.Clear();

      foreach (Drawing.Design.GridScheme scheme in Drawing.Design.GridSchemeCollection.Default)
      {
        _presetCombo.Items.Add(new ImageComboItem(scheme.Name)
                               {
                                 Key = scheme.Name
                               });
      }

      _presetCombo.EndUpdate();

      // Restores the property's current values. Each assignment can raise SelectedIndexChanged and
      // so run UpdatePreview.
      _presetCombo.SelectedItem = _presetCombo.FindItemByKey(_property.SchemeName);
      _modeList.SelectedItem = _modeList.FindItemByTag(_property.GridSize);
    }

    void IPropertyEditor.DependencyChanged()
    {
      this.OnDependencyChanged();
    }

    #region IPropertyEditor Members

    public virtual IProperty Property
    {
      get { return _property; }
      set
      {
        // A null value also fails this check and throws.
        if (!(value is GridSchemeProperty))
        {
          throw new ArgumentException(ExceptionMessages.MatrixPropertyExpected, "value");
        }

        _property = (GridSchemeProperty) value;
        this.OnDependencyChanged();
      }
    }

    AutoSizeStrategy IPropertyEditor.AutoSize
    {
      get { return AutoSizeStrategy.Growth | AutoSizeStrategy.Shrink; }
    }

    PropertyEditorFlags IPropertyEditor.Flags
    {
      get { return PropertyEditorFlags.FullWidth; }
    }

    bool IPropertyEditor.IsValid
    {
      get { return this.IsValid(); }
    }

    #endregion

    #endregion

    #region Component Designer

    #region Windows Form Designer generated code

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. OnResize later repositions the preview and colour buttons from these
    /// positions and sizes.
    /// </summary>
    private void InitializeComponent()
    {
      this._presetLabel = new System.Windows.Forms.Label();
      this._presetCombo = new Cyotek.Windows.Forms.ImageComboBox();
      this._modeLabel = new System.Windows.Forms.Label();
      this._preview = new Cyotek.Windows.Forms.ImageBox();
      this._modeList = new Cyotek.Windows.Forms.ImageComboBox();
      this._whiteColor = new Cyotek.Windows.Forms.ColorButton();
      this._lightColor = new Cyotek.Windows.Forms.ColorButton();
      this.SuspendLayout();
      // 
      // _presetLabel
      // 
      this._presetLabel.AutoSize = true;
      this._presetLabel.Location = new System.Drawing.Point(4, 33);
      this._presetLabel.Name = "_presetLabel";
      this._presetLabel.Size = new System.Drawing.Size(49, 13);
      this._presetLabel.TabIndex = 2;
      this._presetLabel.Text = "Preset:";
      // 
      // _presetCombo
      // 
      this._presetCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._presetCombo.FormattingEnabled = true;
      this._presetCombo.ItemHeight = 17;
      this._presetCombo.Location = new System.Drawing.Point(62, 30);
      this._presetCombo.Name = "_presetCombo";
      this._presetCombo.Size = new System.Drawing.Size(136, 23);
      this._presetCombo.TabIndex = 3;
      this._presetCombo.SelectedIndexChanged += new System.EventHandler(this.List_SelectedIndexChanged);
      // 
      // _modeLabel
      // 
      this._modeLabel.AutoSize = true;
      this._modeLabel.Location = new System.Drawing.Point(4, 6);
      this._modeLabel.Name = "_modeLabel";
      this._modeLabel.Size = new System.Drawing.Size(52, 13);
      this._modeLabel.TabIndex = 0;
      this._modeLabel.Text = "Grid size:";
      // 
      // _preview
      // 
      this._preview.Location = new System.Drawing.Point(204, 3);
      this._preview.Name = "_preview";
      this._preview.Size = new System.Drawing.Size(71, 47);
      this._preview.TabIndex = 4;
      // 
      // _modeList
      // 
      this._modeList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._modeList.FormattingEnabled = true;
      this._modeList.ItemHeight = 17;
      this._modeList.Location = new System.Drawing.Point(62, 3);
      this._modeList.Name = "_modeList";
      this._modeList.Size = new System.Drawing.Size(136, 23);
      this._modeList.TabIndex = 1;
      this._modeList.SelectedIndexChanged += new System.EventHandler(this.ModeCombo_SelectedIndexChanged);
      // 
      // _whiteColor
      // 
      this._whiteColor.DialogTitle = "Choose a Color";
      this._whiteColor.DisplayText = null;
      this._whiteColor.Location = new System.Drawing.Point(281, 28);
      this._whiteColor.Name = "_whiteColor";
      this._whiteColor.ShowText = false;
      this._whiteColor.Size = new System.Drawing.Size(23, 23);
      this._whiteColor.TabIndex = 6;
      this._whiteColor.UseVisualStyleBackColor = true;
      this._whiteColor.ColorChanged += new System.EventHandler(this.WhiteColor_ColorChanged);
      // 
      // _lightColor
      // 
      this._lightColor.DialogTitle = "Choose a Color";
      this._lightColor.DisplayText = null;
      this._lightColor.Location = new System.Drawing.Point(281, 3);
      this._lightColor.Name = "_lightColor";
      this._lightColor.ShowText = false;
      this._lightColor.Size = new System.Drawing.Size(23, 23);
      this._lightColor.TabIndex = 5;
      this._lightColor.UseVisualStyleBackColor = true;
      this._lightColor.ColorChanged += new System.EventHandler(this.LightColor_ColorChanged);
      // 
      // GridSchemePropertyEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._whiteColor);
      this.Controls.Add(this._lightColor);
      this.Controls.Add(this._presetCombo);
      this.Controls.Add(this._preview);
      this.Controls.Add(this._presetLabel);
      this.Controls.Add(this._modeList);
      this.Controls.Add(this._modeLabel);
      this.Name = "GridSchemePropertyEditor";
      this.Size = new System.Drawing.Size(314, 57);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    #endregion
  }
}
