namespace Cyotek.Spriter.Addin.OptiPNG
{
  partial class OptimizeViewInterface
  {
    #region Designer Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.advancedGroupBox = new Windows.Forms.GroupBox();
      this.argumentsTextBox = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.generalGroupBox = new Windows.Forms.GroupBox();
      this.levelComboBox = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.line1 = new Windows.Forms.Line();
      this.optimizeCheckBox = new System.Windows.Forms.CheckBox();
      this.advancedGroupBox.SuspendLayout();
      this.generalGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // advancedGroupBox
      // 
      this.advancedGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.advancedGroupBox.Controls.Add(this.argumentsTextBox);
      this.advancedGroupBox.Controls.Add(this.label1);
      this.advancedGroupBox.Image = global::Cyotek.Spriter.Addin.OptiPNG.Properties.Resources.Gear;
      this.advancedGroupBox.Location = new System.Drawing.Point(3, 90);
      this.advancedGroupBox.Name = "advancedGroupBox";
      this.advancedGroupBox.Size = new System.Drawing.Size(330, 66);
      this.advancedGroupBox.TabIndex = 1;
      this.advancedGroupBox.TabStop = false;
      this.advancedGroupBox.Text = "Advanced";
      // 
      // argumentsTextBox
      // 
      this.argumentsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.argumentsTextBox.Location = new System.Drawing.Point(41, 32);
      this.argumentsTextBox.Name = "argumentsTextBox";
      this.argumentsTextBox.Size = new System.Drawing.Size(283, 20);
      this.argumentsTextBox.TabIndex = 1;
      this.argumentsTextBox.TextChanged += new System.EventHandler(this.argumentsTextBox_TextChanged);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(38, 16);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(108, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "&Additional arguments:";
      // 
      // generalGroupBox
      // 
      this.generalGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.generalGroupBox.Controls.Add(this.levelComboBox);
      this.generalGroupBox.Controls.Add(this.label2);
      this.generalGroupBox.Controls.Add(this.line1);
      this.generalGroupBox.Controls.Add(this.optimizeCheckBox);
      this.generalGroupBox.Image = global::Cyotek.Spriter.Addin.OptiPNG.Properties.Resources.OptiPngLarge;
      this.generalGroupBox.Location = new System.Drawing.Point(3, 3);
      this.generalGroupBox.Name = "generalGroupBox";
      this.generalGroupBox.Size = new System.Drawing.Size(330, 81);
      this.generalGroupBox.TabIndex = 0;
      this.generalGroupBox.TabStop = false;
      this.generalGroupBox.Text = "OptiPNG";
      // 
      // levelComboBox
      // 
      this.levelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.levelComboBox.FormattingEnabled = true;
      this.levelComboBox.Items.AddRange(new object[] {
            "Level 0",
            "Level 1",
            "Level 2",
            "Level 3",
            "Level 4",
            "Level 5",
            "Level 6",
            "Level 7"});
      this.levelComboBox.Location = new System.Drawing.Point(136, 50);
      this.levelComboBox.Name = "levelComboBox";
      this.levelComboBox.Size = new System.Drawing.Size(173, 21);
      this.levelComboBox.TabIndex = 3;
      this.levelComboBox.SelectedIndexChanged += new System.EventHandler(this.levelComboBox_SelectedIndexChanged);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(38, 53);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(92, 13);
      this.label2.TabIndex = 2;
      this.label2.Text = "Optimization &level:";
      // 
      // line1
      // 
      this.line1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.line1.Location = new System.Drawing.Point(41, 42);
      this.line1.Name = "line1";
      this.line1.Size = new System.Drawing.Size(283, 2);
      this.line1.TabIndex = 1;
      this.line1.Text = "line1";
      // 
      // optimizeCheckBox
      // 
      this.optimizeCheckBox.AutoSize = true;
      this.optimizeCheckBox.Location = new System.Drawing.Point(41, 19);
      this.optimizeCheckBox.Name = "optimizeCheckBox";
      this.optimizeCheckBox.Size = new System.Drawing.Size(181, 17);
      this.optimizeCheckBox.TabIndex = 0;
      this.optimizeCheckBox.Text = "Enable &OptiPNG post processing";
      this.optimizeCheckBox.UseVisualStyleBackColor = true;
      this.optimizeCheckBox.CheckedChanged += new System.EventHandler(this.optimizeCheckBox_CheckedChanged);
      // 
      // OptimizeViewInterface
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.advancedGroupBox);
      this.Controls.Add(this.generalGroupBox);
      this.Name = "OptimizeViewInterface";
      this.Size = new System.Drawing.Size(336, 402);
      this.advancedGroupBox.ResumeLayout(false);
      this.advancedGroupBox.PerformLayout();
      this.generalGroupBox.ResumeLayout(false);
      this.generalGroupBox.PerformLayout();
      this.ResumeLayout(false);
    }
    private System.ComponentModel.IContainer components;
    private Windows.Forms.GroupBox generalGroupBox;
    private System.Windows.Forms.CheckBox optimizeCheckBox;
    private System.Windows.Forms.ComboBox levelComboBox;
    private System.Windows.Forms.Label label2;
    private Windows.Forms.Line line1;
    private Windows.Forms.GroupBox advancedGroupBox;
    private System.Windows.Forms.TextBox argumentsTextBox;
    private System.Windows.Forms.Label label1;

    #endregion
  }
}
