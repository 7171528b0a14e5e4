/*
 * Edits a font-valued property through a read-only text box and a button that opens a font dialog.
 * Assigning Property loads the property's current or default font into _value and shows its
 * friendly name. Choosing a font in the dialog updates _value, the text and the property's value
 * together. The host passed to Attach is only stored, and the editor always reports itself valid.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.PropertySystem.Editors
{
  [ToolboxItem(false)]
  public class FontPropertyEditor : UserControl, IPropertyEditor
  {
    private FontProperty _property;

    /// <summary>
    /// Font currently shown; null when the property holds no Font value and has no Font default.
    /// </summary>
    private Font _value;

    private IPropertyEditorHost _host;

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.TextBox txtFontName;

    private System.Windows.Forms.Button btnSelect;

    #region  Constructors & Destructor

    public FontPropertyEditor()
    {
      this.InitializeComponent();
      // Replaces the designer width of 207; the anchors let the text box stretch while the button
      // stays at the right edge.
      this.Width = 220;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the <see cref="IPropertyEditorHost"/> storing this property editor.
    /// </summary>
    /// <value>
    /// The <see cref="IPropertyEditorHost"/> storing this property editor.
    /// </value>
    protected IPropertyEditorHost Host
    {
      get { return _host; }
      set { _host = value; }
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Property must be set before the button is clicked, because the dialog reads FixedOnly from
    /// it. Cancelling leaves the font, the text and the property value untouched.
    /// </summary>
    private void btnSelect_Click(object sender, System.EventArgs e)
    {
      using(Cyotek.Windows.Forms.FontDialog dialog = new Cyotek.Windows.Forms.FontDialog())
      {
        dialog.ShowApply = false;

        dialog.ShowColor = false;
        dialog.ShowEffects = true;
        dialog.ShowHelp = false;
        dialog.FontMustExist = true;
        dialog.FixedPitchOnly = _property.FixedOnly;
        dialog.Font = _value;

        if(dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
          this._value = dialog.Font;
          this.txtFontName.Text = this._value.ToFriendlyName();
          this.Property.Value = this._value;
        }
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Interface Member")]
    void IPropertyEditor.Attach(IPropertyEditorHost host)
    {
      this.Host = host;
    }

    void IPropertyEditor.DependencyChanged()
    {
      this.OnDependencyChanged();
    }

    protected virtual bool IsValid()
    {
      return true;
    }

    protected virtual void OnDependencyChanged()
    {
      // Enabled when there is no dependency, or when the dependency is a BooleanProperty whose
      // value is true; any other dependency disables the editor.
      this.Enabled = this.Property.DependsOn == null || (this.Property.DependsOn is BooleanProperty && (bool)this.Property.DependsOn.Value);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if(disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }


    private void InitializeComponent()
    {
      this.txtFontName = new System.Windows.Forms.TextBox();
      this.btnSelect = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // txtFontName
      // 
      this.txtFontName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.txtFontName.Location = new System.Drawing.Point(0, 2);
      this.txtFontName.Name = "txtFontName";
      this.txtFontName.ReadOnly = true;
      this.txtFontName.Size = new System.Drawing.Size(126, 20);
      this.txtFontName.TabIndex = 1;
      // 
      // btnSelect
      // 
      this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnSelect.Location = new System.Drawing.Point(132, 0);
      this.btnSelect.Name = "btnSelect";
      this.btnSelect.Size = new System.Drawing.Size(75, 23);
      this.btnSelect.TabIndex = 2;
      this.btnSelect.Text = "&Select...";
      this.btnSelect.UseVisualStyleBackColor = true;
      this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
      // 
      // FontPropertyEditor
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.btnSelect);
      this.Controls.Add(this.txtFontName);
      this.Name = "FontPropertyEditor";
      this.Size = new System.Drawing.Size(207, 23);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    #region IPropertyEditor Interface

    public virtual IProperty Property
    {
      get { return _property; }
      set
      {
        // A null assignment is ignored, so the previously assigned property stays in place.
        if(value != null)
        {
          if(value is FontProperty == false)
          {
            throw new ArgumentException("Property must be a FontProperty.", "value");
          }

          _property = (FontProperty)value;
          // Runs after _property is assigned because the dependency check reads Property.
          this.OnDependencyChanged();

          // Falls back to DefaultValue when Value is null; a value that is not a Font yields null
          // and an empty text box.
          this._value = (value.Value ?? value.DefaultValue) as Font;

          this.txtFontName.Text = this._value != null ? this._value.ToFriendlyName() : string.Empty;
        }
      }
    }

    AutoSizeStrategy IPropertyEditor.AutoSize
    {
      get { return AutoSizeStrategy.None; }
    }

    PropertyEditorFlags IPropertyEditor.Flags
    {
      get { return PropertyEditorFlags.None; }
    }

    bool IPropertyEditor.IsValid
    {
      get { return this.IsValid(); }
    }
    #endregion
  }
}
