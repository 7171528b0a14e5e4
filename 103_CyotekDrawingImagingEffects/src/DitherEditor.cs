/*
 * A WinForms control for picking an error-diffusion dither by type name. Three radio buttons cover
 * fixed algorithms, and a Custom option's combo box lists the other browsable IErrorDiffusion
 * types from the same assembly. Each choice is stored as an assembly-qualified type name in
 * DitherTypeName, which raises DitherTypeNameChanged. Setting the property moves the check to the
 * matching option, and user clicks feed back through the same setter. Radio tags are filled in
 * OnLoad, and the custom list on the combo's first drop-down or focus.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Cyotek.Drawing.Imaging.ColorReduction;
using Cyotek.Windows.Forms;
using RadioButton = System.Windows.Forms.RadioButton;

namespace Cyotek.Drawing.Imaging.Effects.Design
{
  [ToolboxItem(false)]
  internal class DitherEditor : UserControl
  {
    #region Fields

    /// <summary>
    /// Key into the control's Events list, so no handler storage is used until something
    /// subscribes.
    /// </summary>
    private static readonly object _eventDitherTypeNameChanged = new object();
    private string _ditherTypeName;
    private IContainer components;
    private ImageComboBox customComboBox;
    private RadioButton customRadioButton;
    private RadioButton floydSteinburgRadioButton;
    private RadioButton burkesRadioButton;
    private RadioButton stuckiRadioButton;

    #endregion Fields

    #region Constructors

    public DitherEditor()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Events

    [Category("Property Changed")]
    public event EventHandler DitherTypeNameChanged
    {
      add { this.Events.AddHandler(_eventDitherTypeNameChanged, value); }
      remove { this.Events.RemoveHandler(_eventDitherTypeNameChanged, value); }
    }

    #endregion Events

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual string DitherTypeName
    {
      get { return this._ditherTypeName; }
      set
      {
        // The equality test stops the loop in which syncing the buttons re-enters this setter with
        // the same value.
        if (this.DitherTypeName != value)
        {
          this._ditherTypeName = value;
          this.OnDitherTypeNameChanged(EventArgs.Empty);
        }
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Reflects the new name in the buttons before raising the event. A name that matches no button
    /// and no custom item checks Floyd-Steinberg, whose CheckedChanged then sets that button's tag
    /// as the name if it was not already checked.
    /// </summary>
    protected virtual void OnDitherTypeNameChanged(EventArgs e)
    {
      string typeName;

      typeName = this.DitherTypeName;

      if (typeName == (string)this.floydSteinburgRadioButton.Tag)
      {
        this.floydSteinburgRadioButton.Checked = true;
      }
      else if (typeName == (string)this.burkesRadioButton.Tag)
      {
        this.burkesRadioButton.Checked = true;
      }
      else if (typeName == (string)this.stuckiRadioButton.Tag)
      {
        this.stuckiRadioButton.Checked = true;
      }
      else
      {
        ImageComboItem item;

        // The list is filled only by LoadCustomDitherProviders, so before the first drop-down or
        // focus a custom name finds no item here.
        item = this.customComboBox.FindItemByTag(typeName);

        if (item != null)
        {
          this.customComboBox.SelectedItem = item;
          this.customRadioButton.Checked = true;
        }
        else
        {
          this.floydSteinburgRadioButton.Checked = true;
        }
      }

      ((EventHandler)this.Events[_eventDitherTypeNameChanged])?.Invoke(this, e);
    }

    protected override void OnLoad(EventArgs e)
    {
      Type floydSteinburg;
      Type burks;
      Type stucki;

      base.OnLoad(e);

      floydSteinburg = typeof(FloydSteinbergDithering);
      burks = typeof(BurksDithering);
      stucki = typeof(StuckiDithering);

      // Tags are compared with DitherTypeName, so they use the same assembly-qualified format.
      this.floydSteinburgRadioButton.Tag = floydSteinburg.AssemblyQualifiedName;
      this.burkesRadioButton.Tag = burks.AssemblyQualifiedName;
      this.stuckiRadioButton.Tag = stucki.AssemblyQualifiedName;
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      // Guards against a resize raised before InitializeComponent creates the combo box. For
      // example, a client width of 191 with Left at 19 stretches the combo to 172.
      if (this.customComboBox != null)
      {
        this.customComboBox.Width = this.ClientSize.Width - this.customComboBox.Left;
      }
    }

    private void customComboBox_DropDown(object sender, EventArgs e)
    {
      this.LoadCustomDitherProviders();
    }

    private void customComboBox_Enter(object sender, EventArgs e)
    {
      this.LoadCustomDitherProviders();
    }

    private void customComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.customComboBox.SelectedIndex != -1)
      {
        this.customRadioButton.Checked = true;
        this.DitherTypeName = (string)((ImageComboItem)this.customComboBox.SelectedItem).Tag;
      }
    }

    private void customRadioButton_CheckedChanged(object sender, EventArgs e)
    {
      if (this.customRadioButton.Checked && this.customComboBox.SelectedIndex != -1)
      {
        this.DitherTypeName = (string)((ImageComboItem)this.customComboBox.SelectedItem).Tag;
      }
    }

    /// <summary>
    /// Shared by all three fixed buttons. Only the newly checked one sets the name, so the button
    /// being unchecked is ignored.
    /// </summary>
    private void floydSteinburgRadioButton_CheckedChanged(object sender, EventArgs e)
    {
      RadioButton radioButton;

      radioButton = (RadioButton)sender;

      if (radioButton.Checked)
      {
        this.DitherTypeName = (string)radioButton.Tag;
      }
    }

    private void LoadCustomDitherProviders()
    {
      Type floydSteinburg;
      Type burks;
      Type stucki;

      floydSteinburg = typeof(FloydSteinbergDithering);
      burks = typeof(BurksDithering);
      stucki = typeof(StuckiDithering);

      // An empty list is the only trigger, so the reflection scan runs once per control.
      if (this.customComboBox.Items.Count == 0)
      {
        Assembly assembly;

        assembly = typeof(IErrorDiffusion).Assembly;

        foreach (Type type in assembly.GetTypes<IErrorDiffusion>())
        {
          // The three types that have their own radio buttons are left out so they are not offered
          // twice.
          if (type.IsBrowsable() && type != floydSteinburg && type != burks && type != stucki)
          {
            this.customComboBox.Items.Add(new ImageComboItem(type.GetDescription(), null, type.AssemblyQualifiedName));
          }
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.floydSteinburgRadioButton = new System.Windows.Forms.RadioButton();
      this.burkesRadioButton = new System.Windows.Forms.RadioButton();
      this.stuckiRadioButton = new System.Windows.Forms.RadioButton();
      this.customRadioButton = new System.Windows.Forms.RadioButton();
      this.customComboBox = new Cyotek.Windows.Forms.ImageComboBox();
      this.SuspendLayout();
      // 
      // floydSteinburgRadioButton
      // 
      this.floydSteinburgRadioButton.AutoSize = true;
      this.floydSteinburgRadioButton.Checked = true;
      this.floydSteinburgRadioButton.Location = new System.Drawing.Point(0, 0);
      this.floydSteinburgRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
      this.floydSteinburgRadioButton.Name = "floydSteinburgRadioButton";
      this.floydSteinburgRadioButton.Size = new System.Drawing.Size(98, 17);
      this.floydSteinburgRadioButton.TabIndex = 0;
      this.floydSteinburgRadioButton.TabStop = true;
      this.floydSteinburgRadioButton.Text = "&Floyd-Steinberg";
      this.floydSteinburgRadioButton.UseVisualStyleBackColor = true;
      this.floydSteinburgRadioButton.CheckedChanged += new System.EventHandler(this.floydSteinburgRadioButton_CheckedChanged);
      // 
      // burkesRadioButton
      // 
      this.burkesRadioButton.AutoSize = true;
      this.burkesRadioButton.Location = new System.Drawing.Point(0, 18);
      this.burkesRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
      this.burkesRadioButton.Name = "burkesRadioButton";
      this.burkesRadioButton.Size = new System.Drawing.Size(58, 17);
      this.burkesRadioButton.TabIndex = 1;
      this.burkesRadioButton.Text = "B&urkes";
      this.burkesRadioButton.UseVisualStyleBackColor = true;
      this.burkesRadioButton.CheckedChanged += new System.EventHandler(this.floydSteinburgRadioButton_CheckedChanged);
      // 
      // stuckiRadioButton
      // 
      this.stuckiRadioButton.AutoSize = true;
      this.stuckiRadioButton.Location = new System.Drawing.Point(0, 36);
      this.stuckiRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
      this.stuckiRadioButton.Name = "stuckiRadioButton";
      this.stuckiRadioButton.Size = new System.Drawing.Size(55, 17);
      this.stuckiRadioButton.TabIndex = 2;
      this.stuckiRadioButton.Text = "&Stucki";
      this.stuckiRadioButton.UseVisualStyleBackColor = true;
      this.stuckiRadioButton.CheckedChanged += new System.EventHandler(this.floydSteinburgRadioButton_CheckedChanged);
      // 
      // customRadioButton
      // 
      this.customRadioButton.AutoSize = true;
      this.customRadioButton.Location = new System.Drawing.Point(0, 54);
      this.customRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
      this.customRadioButton.Name = "customRadioButton";
      this.customRadioButton.Size = new System.Drawing.Size(60, 17);
      this.customRadioButton.TabIndex = 3;
      this.customRadioButton.Text = "&Custom";
      this.customRadioButton.UseVisualStyleBackColor = true;
      this.customRadioButton.CheckedChanged += new System.EventHandler(this.customRadioButton_CheckedChanged);
      // 
      // customComboBox
      // 
      this.customComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.customComboBox.FormattingEnabled = true;
      this.customComboBox.ItemHeight = 17;
      this.customComboBox.Location = new System.Drawing.Point(19, 72);
      this.customComboBox.Margin = new System.Windows.Forms.Padding(0);
      this.customComboBox.Name = "customComboBox";
      this.customComboBox.Size = new System.Drawing.Size(171, 23);
      this.customComboBox.TabIndex = 4;
      this.customComboBox.DropDown += new System.EventHandler(this.customComboBox_DropDown);
      this.customComboBox.SelectedIndexChanged += new System.EventHandler(this.customComboBox_SelectedIndexChanged);
      this.customComboBox.Enter += new System.EventHandler(this.customComboBox_Enter);
      // 
      // DitherEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.customComboBox);
      this.Controls.Add(this.customRadioButton);
      this.Controls.Add(this.stuckiRadioButton);
      this.Controls.Add(this.burkesRadioButton);
      this.Controls.Add(this.floydSteinburgRadioButton);
      this.Name = "DitherEditor";
      this.Size = new System.Drawing.Size(191, 146);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion Methods
  }
}
