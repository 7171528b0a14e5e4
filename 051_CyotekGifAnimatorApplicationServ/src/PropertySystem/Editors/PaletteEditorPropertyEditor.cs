/*
 * A WinForms user control that edits a PaletteEditorProperty: radio buttons pick the shell mode, a
 * file browser text box holds the command line and an enum combo box holds the palette format.
 * Property must be set before Attach or DependencyChanged, since both read the stored property.
 * Attach copies the property's values into the controls, and after that each control's change
 * handler writes straight back into the property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.PropertySystem;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices.PropertySystem.Editors
{
  [System.ComponentModel.ToolboxItem(false)]
  public partial class PaletteEditorPropertyEditor : UserControl, IPropertyEditor
  {
    #region Fields

    /// <summary>
    /// Set only through Property, which rejects other property types, so the handlers can use it
    /// without a type check.
    /// </summary>
    private PaletteEditorProperty _property;

    #endregion

    #region Constructors

    public PaletteEditorPropertyEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    public virtual IProperty Property
    {
      get => this._property;
      set
      {
        PaletteEditorProperty property;

        property = value as PaletteEditorProperty;

        if (property == null)
        {
          throw new ArgumentException(Resources.System_Type_NotSupported, nameof(value));
        }

        this._property = property;

        // Recomputes Enabled at once, so a newly assigned property whose dependency is off shows
        // as disabled.
        this.OnDependencyChanged();
      }
    }

    #endregion

    #region Interface: IPropertyEditor

    AutoSizeStrategy IPropertyEditor.AutoSize => AutoSizeStrategy.Horizontal | AutoSizeStrategy.Vertical;

    void IPropertyEditor.Attach(IPropertyEditorHost value)
    {
      this.Host = value;

      // Any Mode other than the three listed, including None, selects the first button; checking a
      // button raises OnRadioButtonCheckChanged, which writes the same Mode back and sets which
      // controls are enabled.
      switch (this._property.Mode)
      {
        case PaletteEditorShellMode.ExportImport:
          this.radioButton2.Checked = true;
          break;

        case PaletteEditorShellMode.RunOnly:
          this.radioButton3.Checked = true;
          break;

        case PaletteEditorShellMode.ExportOnly:
          this.radioButton4.Checked = true;
          break;

        default:
          this.radioButton1.Checked = true;
          break;
      }

      this.fileBrowserTextBox1.Text = this._property.CommandLine;

      this.fileBrowserTextBox1.FileFilter = FilenameFilters.ProgramsFilter;
      this.fileBrowserTextBox1.DefaultExtension = FilenameFilters.ProgramDefaultExtension;
      this.enumEditorComboBox1.SetValue(_property.Format);
    }

    void IPropertyEditor.DependencyChanged()
    {
      this.OnDependencyChanged();
    }

    bool IPropertyEditor.IsValid => this.IsValid();

    PropertyEditorFlags IPropertyEditor.Flags => PropertyEditorFlags.Nested;

    #endregion

    #region Protected Members

    protected IPropertyEditorHost Host { get; set; }

    protected virtual bool IsValid() => true;

    protected virtual void OnDependencyChanged()
    {
      // Enabled when there is no dependency or the dependency is a BooleanProperty set to true; a
      // dependency of any other type always disables the editor.
      this.Enabled = this._property.DependsOn == null || this._property.DependsOn is BooleanProperty && ((BooleanProperty)_property.DependsOn).Value;
    }

    protected override void OnResize(EventArgs e)
    {
      int controlWidth;
      Size clientSize;

      base.OnResize(e);

      try
      {
        clientSize = this.ClientSize;
        controlWidth = clientSize.Width;

        // Keeps equal margins on both sides: at width 342 with Left 6 the line is 330 wide, and
        // the text box at Left 18 reaches the right edge at 324.
        this.line1.Width = controlWidth - (this.line1.Left * 2);
        this.fileBrowserTextBox1.Width = controlWidth - this.fileBrowserTextBox1.Left;
      }
      catch
      {
        // do nothing
      }
    }

    #endregion

    #region Event Handlers

    private void OnCommandLineChanged(object sender, EventArgs e)
    {
      this._property.CommandLine = this.fileBrowserTextBox1.Text;
    }

    private void OnFormatChanged(object sender, EventArgs e)
    {
      this._property.Format = this.enumEditorComboBox1.GetValue(ColorPaletteFormat.Native);
    }

    private void OnRadioButtonCheckChanged(object sender, EventArgs e)
    {
      // The command line is editable only in RunOnly mode, and the format choice is turned off
      // only in ExportOnly mode.
      this.fileBrowserTextBox1.Enabled = this.radioButton3.Checked;

      this.enumEditorComboBox1.Enabled = !this.radioButton4.Checked;
      this.label1.Enabled = this.enumEditorComboBox1.Enabled;

      if (this.radioButton2.Checked)
      {
        this._property.Mode = PaletteEditorShellMode.ExportImport;
      }
      else if (this.radioButton3.Checked)
      {
        this._property.Mode = PaletteEditorShellMode.RunOnly;
      }
      else if (this.radioButton4.Checked)
      {
        this._property.Mode = PaletteEditorShellMode.ExportOnly;
      }
      else
      {
        this._property.Mode = PaletteEditorShellMode.None;
      }
    }

    #endregion
  }
}
