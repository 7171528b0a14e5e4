namespace Cyotek.GifAnimator.ApplicationServices.PropertySystem.Editors
{
  partial class PaletteEditorPropertyEditor
  {
    #region IContainer

    private System.ComponentModel.IContainer components;

    #endregion

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.radioButton1 = new System.Windows.Forms.RadioButton();
      this.radioButton2 = new System.Windows.Forms.RadioButton();
      this.radioButton3 = new System.Windows.Forms.RadioButton();
      this.fileBrowserTextBox1 = new Cyotek.Windows.Forms.Editors.FileBrowserTextBox();
      this.line1 = new Cyotek.Windows.Forms.Line();
      this.label1 = new System.Windows.Forms.Label();
      this.enumEditorComboBox1 = new Cyotek.Windows.Forms.EnumEditorComboBox();
      this.radioButton4 = new System.Windows.Forms.RadioButton();
      this.SuspendLayout();
      // 
      // radioButton1
      // 
      this.radioButton1.AutoSize = true;
      this.radioButton1.Location = new System.Drawing.Point(0, 0);
      this.radioButton1.Name = "radioButton1";
      this.radioButton1.Size = new System.Drawing.Size(131, 17);
      this.radioButton1.TabIndex = 0;
      this.radioButton1.TabStop = true;
      this.radioButton1.Text = "No external editor";
      this.radioButton1.UseVisualStyleBackColor = true;
      this.radioButton1.CheckedChanged += new System.EventHandler(this.OnRadioButtonCheckChanged);
      // 
      // radioButton2
      // 
      this.radioButton2.AutoSize = true;
      this.radioButton2.Location = new System.Drawing.Point(0, 23);
      this.radioButton2.Name = "radioButton2";
      this.radioButton2.Size = new System.Drawing.Size(124, 17);
      this.radioButton2.TabIndex = 1;
      this.radioButton2.TabStop = true;
      this.radioButton2.Text = "External image editor";
      this.radioButton2.UseVisualStyleBackColor = true;
      this.radioButton2.CheckedChanged += new System.EventHandler(this.OnRadioButtonCheckChanged);
      // 
      // radioButton3
      // 
      this.radioButton3.AutoSize = true;
      this.radioButton3.Location = new System.Drawing.Point(0, 69);
      this.radioButton3.Name = "radioButton3";
      this.radioButton3.Size = new System.Drawing.Size(60, 17);
      this.radioButton3.TabIndex = 3;
      this.radioButton3.TabStop = true;
      this.radioButton3.Text = "Run only";
      this.radioButton3.UseVisualStyleBackColor = true;
      this.radioButton3.CheckedChanged += new System.EventHandler(this.OnRadioButtonCheckChanged);
      // 
      // fileBrowserTextBox1
      // 
      this.fileBrowserTextBox1.Location = new System.Drawing.Point(18, 92);
      this.fileBrowserTextBox1.Name = "fileBrowserTextBox1";
      this.fileBrowserTextBox1.Size = new System.Drawing.Size(324, 23);
      this.fileBrowserTextBox1.TabIndex = 4;
      this.fileBrowserTextBox1.TextChanged += new System.EventHandler(this.OnCommandLineChanged);
      // 
      // line1
      // 
      this.line1.Location = new System.Drawing.Point(6, 121);
      this.line1.Name = "line1";
      this.line1.Size = new System.Drawing.Size(336, 2);
      this.line1.Text = "line1";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(-3, 132);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(42, 13);
      this.label1.TabIndex = 6;
      this.label1.Text = "Format";
      // 
      // enumEditorComboBox1
      // 
      this.enumEditorComboBox1.FormattingEnabled = true;
      this.enumEditorComboBox1.ItemHeight = 17;
      this.enumEditorComboBox1.Location = new System.Drawing.Point(45, 129);
      this.enumEditorComboBox1.Name = "enumEditorComboBox1";
      this.enumEditorComboBox1.Size = new System.Drawing.Size(121, 23);
      this.enumEditorComboBox1.TabIndex = 7;
      this.enumEditorComboBox1.SelectedIndexChanged += new System.EventHandler(this.OnFormatChanged);
      // 
      // radioButton4
      // 
      this.radioButton4.AutoSize = true;
      this.radioButton4.Enabled = false;
      this.radioButton4.Location = new System.Drawing.Point(0, 46);
      this.radioButton4.Name = "radioButton4";
      this.radioButton4.Size = new System.Drawing.Size(73, 17);
      this.radioButton4.TabIndex = 2;
      this.radioButton4.TabStop = true;
      this.radioButton4.Text = "Export";
      this.radioButton4.UseVisualStyleBackColor = true;
      this.radioButton4.CheckedChanged += new System.EventHandler(this.OnRadioButtonCheckChanged);
      // 
      // PaletteEditorPropertyEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.radioButton4);
      this.Controls.Add(this.enumEditorComboBox1);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.line1);
      this.Controls.Add(this.fileBrowserTextBox1);
      this.Controls.Add(this.radioButton3);
      this.Controls.Add(this.radioButton2);
      this.Controls.Add(this.radioButton1);
      this.Name = "PaletteEditorPropertyEditor";
      this.Size = new System.Drawing.Size(342, 215);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    #endregion

    #region Controls

    private System.Windows.Forms.RadioButton radioButton1;

    private System.Windows.Forms.RadioButton radioButton2;

    private System.Windows.Forms.RadioButton radioButton3;

    private Cyotek.Windows.Forms.Editors.FileBrowserTextBox fileBrowserTextBox1;

    private Cyotek.Windows.Forms.Line line1;

    private System.Windows.Forms.Label label1;

    private Cyotek.Windows.Forms.EnumEditorComboBox enumEditorComboBox1;

    private System.Windows.Forms.RadioButton radioButton4;

    #endregion
  }
}
