namespace Cyotek.Drawing.Imaging.Effects.Design
{
  partial class DecreaseColorDepth8BitEditorBase
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.reductionMethodGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this.errorDiffusionRadioButton = new Cyotek.Windows.Forms.RadioButton();
      this.orderedDitherRadioButton = new Cyotek.Windows.Forms.RadioButton();
      this.nearestColorRadioButton = new Cyotek.Windows.Forms.RadioButton();
      this.paletteComponentGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this.customPaletteFileNameEditBox = new Cyotek.Windows.Forms.Editors.FileNameEditBox();
      this.customRadioButton = new Cyotek.Windows.Forms.RadioButton();
      this.octreeRadioButton = new Cyotek.Windows.Forms.RadioButton();
      this.miscellaneousGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this.colorCountNumericUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
      this.label1 = new System.Windows.Forms.Label();
      this.ditherEditor = new Cyotek.Drawing.Imaging.Effects.Design.DitherEditor();
      this.reductionMethodGroupBox.SuspendLayout();
      this.paletteComponentGroupBox.SuspendLayout();
      this.miscellaneousGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.colorCountNumericUpDown)).BeginInit();
      this.SuspendLayout();
      // 
      // reductionMethodGroupBox
      // 
      this.reductionMethodGroupBox.Borders = System.Windows.Forms.Border3DSide.All;
      this.reductionMethodGroupBox.Controls.Add(this.ditherEditor);
      this.reductionMethodGroupBox.Controls.Add(this.errorDiffusionRadioButton);
      this.reductionMethodGroupBox.Controls.Add(this.orderedDitherRadioButton);
      this.reductionMethodGroupBox.Controls.Add(this.nearestColorRadioButton);
      this.reductionMethodGroupBox.Location = new System.Drawing.Point(215, 0);
      this.reductionMethodGroupBox.Name = "reductionMethodGroupBox";
      this.reductionMethodGroupBox.Size = new System.Drawing.Size(209, 190);
      this.reductionMethodGroupBox.TabIndex = 1;
      this.reductionMethodGroupBox.TabStop = false;
      this.reductionMethodGroupBox.Text = "Reduction Method";
      // 
      // errorDiffusionRadioButton
      // 
      this.errorDiffusionRadioButton.AutoSize = true;
      this.errorDiffusionRadioButton.Checked = true;
      this.errorDiffusionRadioButton.Location = new System.Drawing.Point(11, 52);
      this.errorDiffusionRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
      this.errorDiffusionRadioButton.Name = "errorDiffusionRadioButton";
      this.errorDiffusionRadioButton.Size = new System.Drawing.Size(89, 17);
      this.errorDiffusionRadioButton.TabIndex = 2;
      this.errorDiffusionRadioButton.TabStop = true;
      this.errorDiffusionRadioButton.Text = "&Error diffusion";
      this.errorDiffusionRadioButton.UseVisualStyleBackColor = true;
      this.errorDiffusionRadioButton.CheckedChanged += new System.EventHandler(this.errorDiffusionRadioButton_CheckedChanged);
      // 
      // orderedDitherRadioButton
      // 
      this.orderedDitherRadioButton.AutoSize = true;
      this.orderedDitherRadioButton.Location = new System.Drawing.Point(11, 34);
      this.orderedDitherRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
      this.orderedDitherRadioButton.Name = "orderedDitherRadioButton";
      this.orderedDitherRadioButton.Size = new System.Drawing.Size(92, 17);
      this.orderedDitherRadioButton.TabIndex = 1;
      this.orderedDitherRadioButton.Text = "Ordered &dither";
      this.orderedDitherRadioButton.UseVisualStyleBackColor = true;
      this.orderedDitherRadioButton.CheckedChanged += new System.EventHandler(this.errorDiffusionRadioButton_CheckedChanged);
      // 
      // nearestColorRadioButton
      // 
      this.nearestColorRadioButton.AutoSize = true;
      this.nearestColorRadioButton.Location = new System.Drawing.Point(11, 16);
      this.nearestColorRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
      this.nearestColorRadioButton.Name = "nearestColorRadioButton";
      this.nearestColorRadioButton.Size = new System.Drawing.Size(94, 17);
      this.nearestColorRadioButton.TabIndex = 0;
      this.nearestColorRadioButton.Text = "&Nearest colour";
      this.nearestColorRadioButton.UseVisualStyleBackColor = true;
      this.nearestColorRadioButton.CheckedChanged += new System.EventHandler(this.errorDiffusionRadioButton_CheckedChanged);
      // 
      // paletteComponentGroupBox
      // 
      this.paletteComponentGroupBox.Borders = System.Windows.Forms.Border3DSide.All;
      this.paletteComponentGroupBox.Controls.Add(this.customPaletteFileNameEditBox);
      this.paletteComponentGroupBox.Controls.Add(this.customRadioButton);
      this.paletteComponentGroupBox.Controls.Add(this.octreeRadioButton);
      this.paletteComponentGroupBox.Location = new System.Drawing.Point(0, 0);
      this.paletteComponentGroupBox.Name = "paletteComponentGroupBox";
      this.paletteComponentGroupBox.Size = new System.Drawing.Size(209, 190);
      this.paletteComponentGroupBox.TabIndex = 0;
      this.paletteComponentGroupBox.TabStop = false;
      this.paletteComponentGroupBox.Text = "Palette";
      // 
      // customPaletteFileNameEditBox
      // 
      this.customPaletteFileNameEditBox.Location = new System.Drawing.Point(29, 51);
      this.customPaletteFileNameEditBox.Margin = new System.Windows.Forms.Padding(0);
      this.customPaletteFileNameEditBox.Name = "customPaletteFileNameEditBox";
      this.customPaletteFileNameEditBox.Size = new System.Drawing.Size(177, 23);
      this.customPaletteFileNameEditBox.TabIndex = 5;
      this.customPaletteFileNameEditBox.TextChanged += new System.EventHandler(this.customPaletteFileNameEditBox_TextChanged);
      // 
      // customRadioButton
      // 
      this.customRadioButton.AutoSize = true;
      this.customRadioButton.Location = new System.Drawing.Point(11, 33);
      this.customRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
      this.customRadioButton.Name = "customRadioButton";
      this.customRadioButton.Size = new System.Drawing.Size(60, 17);
      this.customRadioButton.TabIndex = 1;
      this.customRadioButton.Text = "&Custom";
      this.customRadioButton.UseVisualStyleBackColor = true;
      this.customRadioButton.CheckedChanged += new System.EventHandler(this.errorDiffusionRadioButton_CheckedChanged);
      // 
      // octreeRadioButton
      // 
      this.octreeRadioButton.AutoSize = true;
      this.octreeRadioButton.Checked = true;
      this.octreeRadioButton.Location = new System.Drawing.Point(11, 16);
      this.octreeRadioButton.Margin = new System.Windows.Forms.Padding(0);
      this.octreeRadioButton.Name = "octreeRadioButton";
      this.octreeRadioButton.Size = new System.Drawing.Size(106, 17);
      this.octreeRadioButton.TabIndex = 0;
      this.octreeRadioButton.TabStop = true;
      this.octreeRadioButton.Text = "Optimized &Octree";
      this.octreeRadioButton.UseVisualStyleBackColor = true;
      this.octreeRadioButton.CheckedChanged += new System.EventHandler(this.errorDiffusionRadioButton_CheckedChanged);
      // 
      // miscellaneousGroupBox
      // 
      this.miscellaneousGroupBox.Borders = System.Windows.Forms.Border3DSide.All;
      this.miscellaneousGroupBox.Controls.Add(this.colorCountNumericUpDown);
      this.miscellaneousGroupBox.Controls.Add(this.label1);
      this.miscellaneousGroupBox.Location = new System.Drawing.Point(430, 3);
      this.miscellaneousGroupBox.Name = "miscellaneousGroupBox";
      this.miscellaneousGroupBox.Size = new System.Drawing.Size(209, 190);
      this.miscellaneousGroupBox.TabIndex = 3;
      this.miscellaneousGroupBox.TabStop = false;
      this.miscellaneousGroupBox.Text = "Options";
      this.miscellaneousGroupBox.Visible = false;
      // 
      // colorCountNumericUpDown
      // 
      this.colorCountNumericUpDown.Location = new System.Drawing.Point(11, 33);
      this.colorCountNumericUpDown.Maximum = 256;
      this.colorCountNumericUpDown.Minimum = 2;
      this.colorCountNumericUpDown.Name = "colorCountNumericUpDown";
      this.colorCountNumericUpDown.Size = new System.Drawing.Size(58, 20);
      this.colorCountNumericUpDown.TabIndex = 3;
      this.colorCountNumericUpDown.Value = 256;
      this.colorCountNumericUpDown.ValueChanged += new System.EventHandler(this.errorDiffusionRadioButton_CheckedChanged);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(8, 16);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(90, 13);
      this.label1.TabIndex = 2;
      this.label1.Text = "N&umber of colors:";
      // 
      // ditherEditor
      // 
      this.ditherEditor.Location = new System.Drawing.Point(29, 73);
      this.ditherEditor.Name = "ditherEditor";
      this.ditherEditor.Size = new System.Drawing.Size(173, 111);
      this.ditherEditor.TabIndex = 3;
      this.ditherEditor.DitherTypeNameChanged += new System.EventHandler(this.errorDiffusionRadioButton_CheckedChanged);
      // 
      // DecreaseColorDepth8BitEditorBase
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.paletteComponentGroupBox);
      this.Controls.Add(this.reductionMethodGroupBox);
      this.Controls.Add(this.miscellaneousGroupBox);
      this.Name = "DecreaseColorDepth8BitEditorBase";
      this.Size = new System.Drawing.Size(848, 288);
      this.reductionMethodGroupBox.ResumeLayout(false);
      this.reductionMethodGroupBox.PerformLayout();
      this.paletteComponentGroupBox.ResumeLayout(false);
      this.paletteComponentGroupBox.PerformLayout();
      this.miscellaneousGroupBox.ResumeLayout(false);
      this.miscellaneousGroupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.colorCountNumericUpDown)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private Cyotek.Windows.Forms.GroupBox reductionMethodGroupBox;
    private Cyotek.Windows.Forms.RadioButton nearestColorRadioButton;
    private Cyotek.Windows.Forms.RadioButton errorDiffusionRadioButton;
    private Cyotek.Windows.Forms.RadioButton orderedDitherRadioButton;
    private Cyotek.Windows.Forms.GroupBox paletteComponentGroupBox;
    private Cyotek.Windows.Forms.RadioButton customRadioButton;
    private Cyotek.Windows.Forms.RadioButton octreeRadioButton;
    private Cyotek.Windows.Forms.GroupBox miscellaneousGroupBox;
    private Cyotek.Drawing.Imaging.Effects.Design.DitherEditor ditherEditor;
    private Cyotek.Windows.Forms.Editors.FileNameEditBox customPaletteFileNameEditBox;
    private Cyotek.Windows.Forms.IntegerUpDown colorCountNumericUpDown;
    private System.Windows.Forms.Label label1;
  }
}
