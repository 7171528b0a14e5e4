namespace Cyotek.Drawing.Imaging.Effects
{
  partial class WatermarkConfigTokenEditor
  {
    private System.ComponentModel.IContainer components = null;

    #region Component Designer generated code

    private void InitializeComponent()
    {
      Cyotek.Windows.Forms.GroupBox layoutGroupBox;
      System.Windows.Forms.Label label6;
      Cyotek.Windows.Forms.GroupBox rotationGroupBox;
      System.Windows.Forms.Label label5;
      Cyotek.Windows.Forms.GroupBox fileNameGroupBox;
      System.Windows.Forms.Label label1;
      Cyotek.Windows.Forms.GroupBox optionsGroupBox;
      System.Windows.Forms.Label label2;
      this.label3 = new System.Windows.Forms.Label();
      this.marginEditor = new Cyotek.Windows.Forms.BoxPaddingEditor();
      this.layoutComboBox = new Cyotek.Windows.Forms.EnumEditorComboBox();
      this.predefinedAnchor = new Cyotek.Drawing.Imaging.Effects.Design.AnchorEdgeEditor();
      this.yLabel = new System.Windows.Forms.Label();
      this.xLabel = new System.Windows.Forms.Label();
      this.yUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
      this.xUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
      this.locationPan = new Cyotek.Drawing.Imaging.Effects.Design.PanBox();
      this.angleUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
      this.rotationKnob = new Cyotek.Drawing.Imaging.Effects.Design.Knob();
      this.browseButton = new System.Windows.Forms.Button();
      this.fileNameTextBox = new System.Windows.Forms.TextBox();
      this.ignoreTransparentPixelsCheckBox = new System.Windows.Forms.CheckBox();
      this.opacityUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
      layoutGroupBox = new Cyotek.Windows.Forms.GroupBox();
      label6 = new System.Windows.Forms.Label();
      rotationGroupBox = new Cyotek.Windows.Forms.GroupBox();
      label5 = new System.Windows.Forms.Label();
      fileNameGroupBox = new Cyotek.Windows.Forms.GroupBox();
      label1 = new System.Windows.Forms.Label();
      optionsGroupBox = new Cyotek.Windows.Forms.GroupBox();
      label2 = new System.Windows.Forms.Label();
      layoutGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.yUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.xUpDown)).BeginInit();
      rotationGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.angleUpDown)).BeginInit();
      fileNameGroupBox.SuspendLayout();
      optionsGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.opacityUpDown)).BeginInit();
      this.SuspendLayout();
      // 
      // layoutGroupBox
      // 
      layoutGroupBox.Controls.Add(this.label3);
      layoutGroupBox.Controls.Add(this.marginEditor);
      layoutGroupBox.Controls.Add(this.layoutComboBox);
      layoutGroupBox.Controls.Add(label6);
      layoutGroupBox.Controls.Add(this.predefinedAnchor);
      layoutGroupBox.Controls.Add(this.yLabel);
      layoutGroupBox.Controls.Add(this.xLabel);
      layoutGroupBox.Controls.Add(this.yUpDown);
      layoutGroupBox.Controls.Add(this.xUpDown);
      layoutGroupBox.Controls.Add(this.locationPan);
      layoutGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
      layoutGroupBox.Location = new System.Drawing.Point(0, 67);
      layoutGroupBox.Name = "layoutGroupBox";
      layoutGroupBox.Size = new System.Drawing.Size(361, 226);
      layoutGroupBox.TabIndex = 1;
      layoutGroupBox.TabStop = false;
      layoutGroupBox.Text = "Layout";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(0, 137);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(42, 13);
      this.label3.TabIndex = 7;
      this.label3.Text = "&Margin:";
      // 
      // marginEditor
      // 
      this.marginEditor.Location = new System.Drawing.Point(3, 153);
      this.marginEditor.Name = "marginEditor";
      this.marginEditor.Size = new System.Drawing.Size(113, 65);
      this.marginEditor.TabIndex = 8;
      this.marginEditor.ValueChanged += new System.EventHandler(this.marginEditor_ValueChanged);
      // 
      // layoutComboBox
      // 
      this.layoutComboBox.FormattingEnabled = true;
      this.layoutComboBox.ItemHeight = 17;
      this.layoutComboBox.Location = new System.Drawing.Point(51, 19);
      this.layoutComboBox.Name = "layoutComboBox";
      this.layoutComboBox.Size = new System.Drawing.Size(108, 23);
      this.layoutComboBox.TabIndex = 1;
      this.layoutComboBox.SelectedIndexChanged += new System.EventHandler(this.layoutComboBox_SelectedIndexChanged);
      // 
      // label6
      // 
      label6.AutoSize = true;
      label6.Location = new System.Drawing.Point(3, 22);
      label6.Name = "label6";
      label6.Size = new System.Drawing.Size(42, 13);
      label6.TabIndex = 0;
      label6.Text = "&Layout:";
      // 
      // predefinedAnchor
      // 
      this.predefinedAnchor.AnchorEdge = Cyotek.Drawing.AnchorEdge.None;
      this.predefinedAnchor.Location = new System.Drawing.Point(189, 48);
      this.predefinedAnchor.Name = "predefinedAnchor";
      this.predefinedAnchor.Size = new System.Drawing.Size(77, 77);
      this.predefinedAnchor.AnchorEdgeChanged += new System.EventHandler(this.predefinedAnchor_AnchorEdgeChanged);
      // 
      // yLabel
      // 
      this.yLabel.AutoSize = true;
      this.yLabel.Location = new System.Drawing.Point(89, 76);
      this.yLabel.Name = "yLabel";
      this.yLabel.Size = new System.Drawing.Size(17, 13);
      this.yLabel.TabIndex = 5;
      this.yLabel.Text = "&Y:";
      // 
      // xLabel
      // 
      this.xLabel.AutoSize = true;
      this.xLabel.Location = new System.Drawing.Point(89, 50);
      this.xLabel.Name = "xLabel";
      this.xLabel.Size = new System.Drawing.Size(17, 13);
      this.xLabel.TabIndex = 3;
      this.xLabel.Text = "&X:";
      // 
      // yUpDown
      // 
      this.yUpDown.Location = new System.Drawing.Point(112, 74);
      this.yUpDown.Name = "yUpDown";
      this.yUpDown.Size = new System.Drawing.Size(61, 20);
      this.yUpDown.TabIndex = 6;
      this.yUpDown.ValueChanged += new System.EventHandler(this.xUpDown_ValueChanged);
      // 
      // xUpDown
      // 
      this.xUpDown.Location = new System.Drawing.Point(112, 48);
      this.xUpDown.Name = "xUpDown";
      this.xUpDown.Size = new System.Drawing.Size(61, 20);
      this.xUpDown.TabIndex = 4;
      this.xUpDown.ValueChanged += new System.EventHandler(this.xUpDown_ValueChanged);
      // 
      // locationPan
      // 
      this.locationPan.Location = new System.Drawing.Point(6, 48);
      this.locationPan.Name = "locationPan";
      this.locationPan.Size = new System.Drawing.Size(77, 77);
      this.locationPan.TabIndex = 2;
      this.locationPan.TabStop = false;
      this.locationPan.PanStart += new System.EventHandler(this.locationPan_PanStart);
      this.locationPan.PositionChanged += new System.EventHandler(this.locationPan_PositionChanged);
      // 
      // rotationGroupBox
      // 
      rotationGroupBox.Controls.Add(label5);
      rotationGroupBox.Controls.Add(this.angleUpDown);
      rotationGroupBox.Controls.Add(this.rotationKnob);
      rotationGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
      rotationGroupBox.Location = new System.Drawing.Point(0, 293);
      rotationGroupBox.Name = "rotationGroupBox";
      rotationGroupBox.Size = new System.Drawing.Size(361, 106);
      rotationGroupBox.TabIndex = 2;
      rotationGroupBox.TabStop = false;
      rotationGroupBox.Text = "Rotatation";
      // 
      // label5
      // 
      label5.AutoSize = true;
      label5.Location = new System.Drawing.Point(89, 21);
      label5.Name = "label5";
      label5.Size = new System.Drawing.Size(37, 13);
      label5.TabIndex = 1;
      label5.Text = "&Angle:";
      // 
      // angleUpDown
      // 
      this.angleUpDown.Location = new System.Drawing.Point(133, 19);
      this.angleUpDown.Maximum = 359;
      this.angleUpDown.Name = "angleUpDown";
      this.angleUpDown.Size = new System.Drawing.Size(61, 20);
      this.angleUpDown.TabIndex = 2;
      this.angleUpDown.ValueChanged += new System.EventHandler(this.angleUpDown_ValueChanged);
      // 
      // rotationKnob
      // 
      this.rotationKnob.Angle = 0D;
      this.rotationKnob.Location = new System.Drawing.Point(6, 19);
      this.rotationKnob.Name = "rotationKnob";
      this.rotationKnob.Size = new System.Drawing.Size(77, 77);
      this.rotationKnob.TabIndex = 0;
      this.rotationKnob.TabStop = false;
      this.rotationKnob.AngleChanged += new System.EventHandler(this.rotationKnob_AngleChanged);
      // 
      // fileNameGroupBox
      // 
      fileNameGroupBox.Controls.Add(this.browseButton);
      fileNameGroupBox.Controls.Add(this.fileNameTextBox);
      fileNameGroupBox.Controls.Add(label1);
      fileNameGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
      fileNameGroupBox.Location = new System.Drawing.Point(0, 0);
      fileNameGroupBox.Name = "fileNameGroupBox";
      fileNameGroupBox.Size = new System.Drawing.Size(361, 67);
      fileNameGroupBox.TabIndex = 0;
      fileNameGroupBox.TabStop = false;
      fileNameGroupBox.Text = "Watermark Image";
      // 
      // browseButton
      // 
      this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.browseButton.Location = new System.Drawing.Point(280, 36);
      this.browseButton.Name = "browseButton";
      this.browseButton.Size = new System.Drawing.Size(75, 23);
      this.browseButton.TabIndex = 2;
      this.browseButton.Text = "&Browse…";
      this.browseButton.UseVisualStyleBackColor = true;
      this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
      // 
      // fileNameTextBox
      // 
      this.fileNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.fileNameTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.fileNameTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
      this.fileNameTextBox.Location = new System.Drawing.Point(6, 38);
      this.fileNameTextBox.Name = "fileNameTextBox";
      this.fileNameTextBox.Size = new System.Drawing.Size(268, 20);
      this.fileNameTextBox.TabIndex = 1;
      this.fileNameTextBox.TextChanged += new System.EventHandler(this.fileNameTextBox_TextChanged);
      // 
      // label1
      // 
      label1.AutoSize = true;
      label1.Location = new System.Drawing.Point(3, 22);
      label1.Name = "label1";
      label1.Size = new System.Drawing.Size(55, 13);
      label1.TabIndex = 0;
      label1.Text = "File &name:";
      // 
      // optionsGroupBox
      // 
      optionsGroupBox.Controls.Add(this.ignoreTransparentPixelsCheckBox);
      optionsGroupBox.Controls.Add(label2);
      optionsGroupBox.Controls.Add(this.opacityUpDown);
      optionsGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
      optionsGroupBox.Location = new System.Drawing.Point(0, 399);
      optionsGroupBox.Name = "optionsGroupBox";
      optionsGroupBox.Size = new System.Drawing.Size(361, 55);
      optionsGroupBox.TabIndex = 3;
      optionsGroupBox.TabStop = false;
      optionsGroupBox.Text = "Miscellaneous";
      // 
      // ignoreTransparentPixelsCheckBox
      // 
      this.ignoreTransparentPixelsCheckBox.AutoSize = true;
      this.ignoreTransparentPixelsCheckBox.Location = new System.Drawing.Point(136, 21);
      this.ignoreTransparentPixelsCheckBox.Margin = new System.Windows.Forms.Padding(12, 3, 3, 3);
      this.ignoreTransparentPixelsCheckBox.Name = "ignoreTransparentPixelsCheckBox";
      this.ignoreTransparentPixelsCheckBox.Size = new System.Drawing.Size(146, 17);
      this.ignoreTransparentPixelsCheckBox.TabIndex = 2;
      this.ignoreTransparentPixelsCheckBox.Text = "Ignore &Transparent Pixels";
      this.ignoreTransparentPixelsCheckBox.UseVisualStyleBackColor = true;
      this.ignoreTransparentPixelsCheckBox.CheckedChanged += new System.EventHandler(this.ignoreTransparentPixelsCheckBox_CheckedChanged);
      // 
      // label2
      // 
      label2.AutoSize = true;
      label2.Location = new System.Drawing.Point(6, 21);
      label2.Name = "label2";
      label2.Size = new System.Drawing.Size(46, 13);
      label2.TabIndex = 0;
      label2.Text = "&Opacity:";
      // 
      // opacityUpDown
      // 
      this.opacityUpDown.Location = new System.Drawing.Point(60, 19);
      this.opacityUpDown.Name = "opacityUpDown";
      this.opacityUpDown.Size = new System.Drawing.Size(61, 20);
      this.opacityUpDown.TabIndex = 1;
      this.opacityUpDown.ValueChanged += new System.EventHandler(this.opacityUpDown_ValueChanged);
      // 
      // WatermarkConfigTokenEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(optionsGroupBox);
      this.Controls.Add(rotationGroupBox);
      this.Controls.Add(layoutGroupBox);
      this.Controls.Add(fileNameGroupBox);
      this.Name = "WatermarkConfigTokenEditor";
      this.Size = new System.Drawing.Size(361, 512);
      layoutGroupBox.ResumeLayout(false);
      layoutGroupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.yUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.xUpDown)).EndInit();
      rotationGroupBox.ResumeLayout(false);
      rotationGroupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.angleUpDown)).EndInit();
      fileNameGroupBox.ResumeLayout(false);
      fileNameGroupBox.PerformLayout();
      optionsGroupBox.ResumeLayout(false);
      optionsGroupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.opacityUpDown)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    private Cyotek.Drawing.Imaging.Effects.Design.AnchorEdgeEditor predefinedAnchor;
    private System.Windows.Forms.Label yLabel;
    private System.Windows.Forms.Label xLabel;
    private Cyotek.Windows.Forms.IntegerUpDown yUpDown;
    private Cyotek.Windows.Forms.IntegerUpDown xUpDown;
    private Cyotek.Drawing.Imaging.Effects.Design.PanBox locationPan;
    private Cyotek.Windows.Forms.IntegerUpDown angleUpDown;
    private Cyotek.Drawing.Imaging.Effects.Design.Knob rotationKnob;
    private System.Windows.Forms.Button browseButton;
    private System.Windows.Forms.TextBox fileNameTextBox;
    private Cyotek.Windows.Forms.IntegerUpDown opacityUpDown;
    private System.Windows.Forms.CheckBox ignoreTransparentPixelsCheckBox;
    private Cyotek.Windows.Forms.EnumEditorComboBox layoutComboBox;
    private Cyotek.Windows.Forms.BoxPaddingEditor marginEditor;
    private System.Windows.Forms.Label label3;
  }
}
