using System;
using System.Windows.Forms;
using Cyotek.Drawing.Imaging.Effects.Design;
using Cyotek.Windows.Forms;
using TextBox = System.Windows.Forms.TextBox;

namespace Cyotek.Drawing.Imaging.Effects
{
  partial class TextHostedConfigTokenEditor
  {
    #region Fields

    private System.ComponentModel.IContainer components = null;

    private Cyotek.Windows.Forms.GroupBox optionsGroupBox;
    private Label label2;
    private IntegerUpDown opacityUpDown;
    private Cyotek.Windows.Forms.GroupBox textGroupBox;
    private Label label7;
    private ColorButton textColorButton;
    private CheckBox antiAliasCheckBox;
    private TextBox fontTextBox;
    private Button browseButton;
    private Label label6;
    private TextBox textTextBox;
    private Label label1;
    private Cyotek.Windows.Forms.GroupBox groupBox1;
    private Label label5;
    private IntegerUpDown angleUpDown;
    private Knob rotationKnob;
    private Cyotek.Windows.Forms.GroupBox groupBox2;
    private AnchorEdgeEditor predefinedAnchor;
    private Label label4;
    private Label label3;
    private IntegerUpDown yUpDown;
    private IntegerUpDown xUpDown;
    private PanBox locationPan;

    #endregion Fields

    #region Methods

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing"><see langword="true"/> if managed resources should be disposed; otherwise, <see langword="false"/>.</param>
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
      this.optionsGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this.label2 = new Label();
      this.opacityUpDown = new IntegerUpDown();
      this.textGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this.label7 = new Label();
      this.textColorButton = new ColorButton();
      this.antiAliasCheckBox = new CheckBox();
      this.fontTextBox = new TextBox();
      this.browseButton = new Button();
      this.label6 = new Label();
      this.textTextBox = new TextBox();
      this.label1 = new Label();
      this.groupBox1 = new Cyotek.Windows.Forms.GroupBox();
      this.label5 = new Label();
      this.angleUpDown = new IntegerUpDown();
      this.rotationKnob = new Knob();
      this.groupBox2 = new Cyotek.Windows.Forms.GroupBox();
      this.predefinedAnchor = new AnchorEdgeEditor();
      this.label4 = new Label();
      this.label3 = new Label();
      this.yUpDown = new IntegerUpDown();
      this.xUpDown = new IntegerUpDown();
      this.locationPan = new PanBox();
      this.optionsGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.opacityUpDown)).BeginInit();
      this.textGroupBox.SuspendLayout();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.angleUpDown)).BeginInit();
      this.groupBox2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.yUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.xUpDown)).BeginInit();
      this.SuspendLayout();
      // 
      // optionsGroupBox
      // 
      this.optionsGroupBox.Controls.Add(this.label2);
      this.optionsGroupBox.Controls.Add(this.opacityUpDown);
      this.optionsGroupBox.Dock = DockStyle.Top;
      this.optionsGroupBox.Location = new System.Drawing.Point(0, 341);
      this.optionsGroupBox.Name = "optionsGroupBox";
      this.optionsGroupBox.Size = new System.Drawing.Size(344, 55);
      this.optionsGroupBox.TabIndex = 3;
      this.optionsGroupBox.TabStop = false;
      this.optionsGroupBox.Text = "Miscellaneous";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(6, 21);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(46, 13);
      this.label2.TabIndex = 0;
      this.label2.Text = "&Opacity:";
      // 
      // opacityUpDown
      // 
      this.opacityUpDown.Location = new System.Drawing.Point(60, 19);
      this.opacityUpDown.Name = "opacityUpDown";
      this.opacityUpDown.Size = new System.Drawing.Size(61, 20);
      this.opacityUpDown.TabIndex = 1;
      this.opacityUpDown.ValueChanged += new EventHandler(this.opacityUpDown_ValueChanged);
      // 
      // textGroupBox
      // 
      this.textGroupBox.Controls.Add(this.label7);
      this.textGroupBox.Controls.Add(this.textColorButton);
      this.textGroupBox.Controls.Add(this.antiAliasCheckBox);
      this.textGroupBox.Controls.Add(this.fontTextBox);
      this.textGroupBox.Controls.Add(this.browseButton);
      this.textGroupBox.Controls.Add(this.label6);
      this.textGroupBox.Controls.Add(this.textTextBox);
      this.textGroupBox.Controls.Add(this.label1);
      this.textGroupBox.Dock = DockStyle.Top;
      this.textGroupBox.Location = new System.Drawing.Point(0, 0);
      this.textGroupBox.Name = "textGroupBox";
      this.textGroupBox.Size = new System.Drawing.Size(344, 129);
      this.textGroupBox.TabIndex = 0;
      this.textGroupBox.TabStop = false;
      this.textGroupBox.Text = "Text";
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Location = new System.Drawing.Point(3, 101);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(34, 13);
      this.label7.TabIndex = 6;
      this.label7.Text = "&Color:";
      // 
      // textColorButton
      // 
      this.textColorButton.Location = new System.Drawing.Point(45, 96);
      this.textColorButton.Name = "textColorButton";
      this.textColorButton.Size = new System.Drawing.Size(75, 23);
      this.textColorButton.TabIndex = 7;
      this.textColorButton.UseVisualStyleBackColor = true;
      this.textColorButton.ColorChanged += new EventHandler(this.opacityUpDown_ValueChanged);
      // 
      // antiAliasCheckBox
      // 
      this.antiAliasCheckBox.AutoSize = true;
      this.antiAliasCheckBox.Location = new System.Drawing.Point(45, 73);
      this.antiAliasCheckBox.Name = "antiAliasCheckBox";
      this.antiAliasCheckBox.Size = new System.Drawing.Size(68, 17);
      this.antiAliasCheckBox.TabIndex = 5;
      this.antiAliasCheckBox.Text = "Ant&i alias";
      this.antiAliasCheckBox.UseVisualStyleBackColor = true;
      this.antiAliasCheckBox.CheckedChanged += new EventHandler(this.opacityUpDown_ValueChanged);
      // 
      // fontTextBox
      // 
      this.fontTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
      this.fontTextBox.AutoCompleteMode = AutoCompleteMode.Suggest;
      this.fontTextBox.AutoCompleteSource = AutoCompleteSource.FileSystem;
      this.fontTextBox.Location = new System.Drawing.Point(45, 47);
      this.fontTextBox.Name = "fontTextBox";
      this.fontTextBox.ReadOnly = true;
      this.fontTextBox.Size = new System.Drawing.Size(212, 20);
      this.fontTextBox.TabIndex = 3;
      // 
      // browseButton
      // 
      this.browseButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this.browseButton.Location = new System.Drawing.Point(263, 45);
      this.browseButton.Name = "browseButton";
      this.browseButton.Size = new System.Drawing.Size(75, 23);
      this.browseButton.TabIndex = 4;
      this.browseButton.Text = "&Browse...";
      this.browseButton.UseVisualStyleBackColor = true;
      this.browseButton.Click += new EventHandler(this.browseButton_Click);
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(3, 50);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(31, 13);
      this.label6.TabIndex = 2;
      this.label6.Text = "&Font:";
      // 
      // textTextBox
      // 
      this.textTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
      this.textTextBox.AutoCompleteMode = AutoCompleteMode.Suggest;
      this.textTextBox.AutoCompleteSource = AutoCompleteSource.FileSystem;
      this.textTextBox.Location = new System.Drawing.Point(45, 19);
      this.textTextBox.Name = "textTextBox";
      this.textTextBox.Size = new System.Drawing.Size(293, 20);
      this.textTextBox.TabIndex = 1;
      this.textTextBox.TextChanged += new EventHandler(this.textTextBox_TextChanged);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(3, 22);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(31, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "&Text:";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.label5);
      this.groupBox1.Controls.Add(this.angleUpDown);
      this.groupBox1.Controls.Add(this.rotationKnob);
      this.groupBox1.Dock = DockStyle.Top;
      this.groupBox1.Location = new System.Drawing.Point(0, 129);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(344, 106);
      this.groupBox1.TabIndex = 1;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Rotatation";
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(89, 21);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(37, 13);
      this.label5.TabIndex = 1;
      this.label5.Text = "&Angle:";
      // 
      // angleUpDown
      // 
      this.angleUpDown.Location = new System.Drawing.Point(133, 19);
      this.angleUpDown.Maximum = 359;
      this.angleUpDown.Name = "angleUpDown";
      this.angleUpDown.Size = new System.Drawing.Size(61, 20);
      this.angleUpDown.TabIndex = 2;
      this.angleUpDown.ValueChanged += new EventHandler(this.angleUpDown_ValueChanged);
      // 
      // rotationKnob
      // 
      this.rotationKnob.Angle = 0D;
      this.rotationKnob.Location = new System.Drawing.Point(6, 19);
      this.rotationKnob.Name = "rotationKnob";
      this.rotationKnob.Size = new System.Drawing.Size(77, 77);
      this.rotationKnob.TabIndex = 0;
      this.rotationKnob.TabStop = false;
      this.rotationKnob.AngleChanged += new EventHandler(this.rotationKnob_AngleChanged);
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.predefinedAnchor);
      this.groupBox2.Controls.Add(this.label4);
      this.groupBox2.Controls.Add(this.label3);
      this.groupBox2.Controls.Add(this.yUpDown);
      this.groupBox2.Controls.Add(this.xUpDown);
      this.groupBox2.Controls.Add(this.locationPan);
      this.groupBox2.Dock = DockStyle.Top;
      this.groupBox2.Location = new System.Drawing.Point(0, 235);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(344, 106);
      this.groupBox2.TabIndex = 2;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Location";
      // 
      // predefinedAnchor
      // 
      this.predefinedAnchor.AnchorEdge = AnchorEdge.None;
      this.predefinedAnchor.Location = new System.Drawing.Point(189, 19);
      this.predefinedAnchor.Name = "predefinedAnchor";
      this.predefinedAnchor.Size = new System.Drawing.Size(77, 77);
      this.predefinedAnchor.AnchorEdgeChanged += new EventHandler(this.predefinedAnchor_AnchorEdgeChanged);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(89, 47);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(17, 13);
      this.label4.TabIndex = 3;
      this.label4.Text = "&Y:";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(89, 21);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(17, 13);
      this.label3.TabIndex = 1;
      this.label3.Text = "&X:";
      // 
      // yUpDown
      // 
      this.yUpDown.Location = new System.Drawing.Point(112, 45);
      this.yUpDown.Name = "yUpDown";
      this.yUpDown.Size = new System.Drawing.Size(61, 20);
      this.yUpDown.TabIndex = 4;
      this.yUpDown.ValueChanged += new EventHandler(this.xUpDown_ValueChanged);
      // 
      // xUpDown
      // 
      this.xUpDown.Location = new System.Drawing.Point(112, 19);
      this.xUpDown.Name = "xUpDown";
      this.xUpDown.Size = new System.Drawing.Size(61, 20);
      this.xUpDown.TabIndex = 2;
      this.xUpDown.ValueChanged += new EventHandler(this.xUpDown_ValueChanged);
      // 
      // locationPan
      // 
      this.locationPan.Location = new System.Drawing.Point(6, 19);
      this.locationPan.Name = "locationPan";
      this.locationPan.Size = new System.Drawing.Size(77, 77);
      this.locationPan.TabIndex = 0;
      this.locationPan.TabStop = false;
      this.locationPan.PositionChanged += new EventHandler(this.locationPan_PositionChanged);
      // 
      // TextHostedConfigTokenEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.optionsGroupBox);
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.textGroupBox);
      this.Name = "TextHostedConfigTokenEditor";
      this.Size = new System.Drawing.Size(344, 441);
      this.optionsGroupBox.ResumeLayout(false);
      this.optionsGroupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.opacityUpDown)).EndInit();
      this.textGroupBox.ResumeLayout(false);
      this.textGroupBox.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.angleUpDown)).EndInit();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.yUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.xUpDown)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion Methods
  }
}
