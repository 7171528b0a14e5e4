namespace Cyotek.ColorPaletteEditor.Extensions.Experiments
{
  partial class BlendViewInterface
  {
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.simpleColorEditor1 = new Cyotek.ColorPaletteEditor.Windows.Forms.SimpleColorEditor();
      this.simpleColorEditor2 = new Cyotek.ColorPaletteEditor.Windows.Forms.SimpleColorEditor();
      this.addButton = new System.Windows.Forms.Button();
      this.peColorGrid1 = new Cyotek.ColorPaletteEditor.Windows.Forms.PeColorGrid();
      this.contextMenuStrip1 = new Cyotek.ColorPaletteEditor.ApplicationServices.Views.PaletteContextMenu();
      this.simpleLabel1 = new Cyotek.Windows.Forms.SimpleLabel();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.loSlopeLabel = new System.Windows.Forms.Label();
      this.stepsLabel = new System.Windows.Forms.Label();
      this.inclusiveRadioButton = new System.Windows.Forms.RadioButton();
      this.exclusiveRadioButton = new System.Windows.Forms.RadioButton();
      this.stepsUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
      this.loSlopeUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
      System.Windows.Forms.GroupBox groupBox2 = new System.Windows.Forms.GroupBox();
      System.Windows.Forms.GroupBox groupBox3 = new System.Windows.Forms.GroupBox();
      System.Windows.Forms.GroupBox groupBox4 = new System.Windows.Forms.GroupBox();
      System.Windows.Forms.TableLayoutPanel tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      groupBox2.SuspendLayout();
      groupBox3.SuspendLayout();
      groupBox4.SuspendLayout();
      tableLayoutPanel1.SuspendLayout();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.stepsUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.loSlopeUpDown)).BeginInit();
      this.SuspendLayout();
      // 
      // groupBox2
      // 
      groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      groupBox2.Controls.Add(this.simpleColorEditor1);
      groupBox2.Location = new System.Drawing.Point(3, 49);
      groupBox2.Name = "groupBox2";
      groupBox2.Size = new System.Drawing.Size(352, 116);
      groupBox2.TabIndex = 1;
      groupBox2.TabStop = false;
      groupBox2.Text = "Lo";
      // 
      // simpleColorEditor1
      // 
      this.simpleColorEditor1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.simpleColorEditor1.Color = System.Drawing.Color.Empty;
      this.simpleColorEditor1.Location = new System.Drawing.Point(6, 19);
      this.simpleColorEditor1.Name = "simpleColorEditor1";
      this.simpleColorEditor1.Size = new System.Drawing.Size(340, 91);
      this.simpleColorEditor1.TabIndex = 0;
      this.simpleColorEditor1.ColorChanged += new System.EventHandler(this.InterpolationSettingsChangedHandler);
      // 
      // groupBox3
      // 
      groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      groupBox3.Controls.Add(this.simpleColorEditor2);
      groupBox3.Location = new System.Drawing.Point(3, 171);
      groupBox3.Name = "groupBox3";
      groupBox3.Size = new System.Drawing.Size(352, 116);
      groupBox3.TabIndex = 2;
      groupBox3.TabStop = false;
      groupBox3.Text = "Hi (inclusive)";
      // 
      // simpleColorEditor2
      // 
      this.simpleColorEditor2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.simpleColorEditor2.Color = System.Drawing.Color.White;
      this.simpleColorEditor2.Location = new System.Drawing.Point(6, 19);
      this.simpleColorEditor2.Name = "simpleColorEditor2";
      this.simpleColorEditor2.Size = new System.Drawing.Size(340, 91);
      this.simpleColorEditor2.TabIndex = 0;
      this.simpleColorEditor2.ColorChanged += new System.EventHandler(this.InterpolationSettingsChangedHandler);
      // 
      // groupBox4
      // 
      groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      groupBox4.Controls.Add(this.addButton);
      groupBox4.Controls.Add(this.peColorGrid1);
      groupBox4.Location = new System.Drawing.Point(3, 374);
      groupBox4.Name = "groupBox4";
      groupBox4.Size = new System.Drawing.Size(352, 117);
      groupBox4.TabIndex = 4;
      groupBox4.TabStop = false;
      groupBox4.Text = "Colors";
      // 
      // addButton
      // 
      this.addButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.addButton.Location = new System.Drawing.Point(277, 0);
      this.addButton.Name = "addButton";
      this.addButton.Size = new System.Drawing.Size(75, 23);
      this.addButton.TabIndex = 1;
      this.addButton.Text = "*Add*";
      this.addButton.UseVisualStyleBackColor = true;
      this.addButton.Click += new System.EventHandler(this.AddButtonClickHandler);
      // 
      // peColorGrid1
      // 
      this.peColorGrid1.AllowDrag = true;
      this.peColorGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.peColorGrid1.CellContextMenuStrip = this.contextMenuStrip1;
      this.peColorGrid1.CompareColors = null;
      this.peColorGrid1.Location = new System.Drawing.Point(6, 19);
      this.peColorGrid1.Name = "peColorGrid1";
      this.peColorGrid1.ReadOnly = true;
      this.peColorGrid1.Size = new System.Drawing.Size(340, 92);
      this.peColorGrid1.TabIndex = 0;
      this.peColorGrid1.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChangedHandler);
      // 
      // contextMenuStrip1
      // 
      this.contextMenuStrip1.Name = "contextMenuStrip1";
      this.contextMenuStrip1.Size = new System.Drawing.Size(150, 48);
      // 
      // tableLayoutPanel1
      // 
      tableLayoutPanel1.ColumnCount = 1;
      tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tableLayoutPanel1.Controls.Add(this.simpleLabel1, 0, 0);
      tableLayoutPanel1.Controls.Add(groupBox2, 0, 1);
      tableLayoutPanel1.Controls.Add(groupBox3, 0, 2);
      tableLayoutPanel1.Controls.Add(groupBox4, 0, 4);
      tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 3);
      tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      tableLayoutPanel1.Name = "tableLayoutPanel1";
      tableLayoutPanel1.RowCount = 5;
      tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tableLayoutPanel1.Size = new System.Drawing.Size(358, 494);
      tableLayoutPanel1.TabIndex = 0;
      // 
      // simpleLabel1
      // 
      this.simpleLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.simpleLabel1.BackColor = System.Drawing.SystemColors.Info;
      this.simpleLabel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.simpleLabel1.FitToWidth = true;
      this.simpleLabel1.ForeColor = System.Drawing.SystemColors.InfoText;
      this.simpleLabel1.Location = new System.Drawing.Point(3, 3);
      this.simpleLabel1.Name = "simpleLabel1";
      this.simpleLabel1.Padding = new System.Windows.Forms.Padding(6);
      this.simpleLabel1.Size = new System.Drawing.Size(352, 40);
      this.simpleLabel1.TabIndex = 0;
      this.simpleLabel1.Text = "Color interpolation";
      this.simpleLabel1.WordWrap = true;
      // 
      // groupBox1
      // 
      this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBox1.Controls.Add(this.loSlopeLabel);
      this.groupBox1.Controls.Add(this.stepsLabel);
      this.groupBox1.Controls.Add(this.inclusiveRadioButton);
      this.groupBox1.Controls.Add(this.exclusiveRadioButton);
      this.groupBox1.Controls.Add(this.stepsUpDown);
      this.groupBox1.Controls.Add(this.loSlopeUpDown);
      this.groupBox1.Location = new System.Drawing.Point(3, 293);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(352, 75);
      this.groupBox1.TabIndex = 3;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Controls";
      // 
      // loSlopeLabel
      // 
      this.loSlopeLabel.AutoSize = true;
      this.loSlopeLabel.Location = new System.Drawing.Point(211, 49);
      this.loSlopeLabel.Name = "loSlopeLabel";
      this.loSlopeLabel.Size = new System.Drawing.Size(52, 13);
      this.loSlopeLabel.TabIndex = 5;
      this.loSlopeLabel.Text = "*Slope*";
      // 
      // stepsLabel
      // 
      this.stepsLabel.AutoSize = true;
      this.stepsLabel.Location = new System.Drawing.Point(126, 21);
      this.stepsLabel.Name = "stepsLabel";
      this.stepsLabel.Size = new System.Drawing.Size(15, 13);
      this.stepsLabel.TabIndex = 2;
      this.stepsLabel.Text = "*Steps*";
      // 
      // inclusiveRadioButton
      // 
      this.inclusiveRadioButton.AutoSize = true;
      this.inclusiveRadioButton.Location = new System.Drawing.Point(6, 45);
      this.inclusiveRadioButton.Name = "inclusiveRadioButton";
      this.inclusiveRadioButton.Size = new System.Drawing.Size(149, 17);
      this.inclusiveRadioButton.TabIndex = 3;
      this.inclusiveRadioButton.Text = "*Inclusive*";
      this.inclusiveRadioButton.UseVisualStyleBackColor = true;
      this.inclusiveRadioButton.CheckedChanged += new System.EventHandler(this.InterpolationSettingsChangedHandler);
      // 
      // exclusiveRadioButton
      // 
      this.exclusiveRadioButton.AutoSize = true;
      this.exclusiveRadioButton.Checked = true;
      this.exclusiveRadioButton.Location = new System.Drawing.Point(6, 19);
      this.exclusiveRadioButton.Name = "exclusiveRadioButton";
      this.exclusiveRadioButton.Size = new System.Drawing.Size(64, 17);
      this.exclusiveRadioButton.TabIndex = 0;
      this.exclusiveRadioButton.TabStop = true;
      this.exclusiveRadioButton.Text = "*Exclusive*";
      this.exclusiveRadioButton.UseVisualStyleBackColor = true;
      this.exclusiveRadioButton.CheckedChanged += new System.EventHandler(this.InterpolationSettingsChangedHandler);
      // 
      // stepsUpDown
      // 
      this.stepsUpDown.Location = new System.Drawing.Point(161, 45);
      this.stepsUpDown.Maximum = 1000;
      this.stepsUpDown.Minimum = 1;
      this.stepsUpDown.Name = "stepsUpDown";
      this.stepsUpDown.Size = new System.Drawing.Size(44, 20);
      this.stepsUpDown.TabIndex = 4;
      this.stepsUpDown.Value = 10;
      this.stepsUpDown.ValueChanged += new System.EventHandler(this.InterpolationSettingsChangedHandler);
      // 
      // loSlopeUpDown
      // 
      this.loSlopeUpDown.Location = new System.Drawing.Point(76, 19);
      this.loSlopeUpDown.Name = "loSlopeUpDown";
      this.loSlopeUpDown.Size = new System.Drawing.Size(44, 20);
      this.loSlopeUpDown.TabIndex = 1;
      this.loSlopeUpDown.Value = 50;
      this.loSlopeUpDown.ValueChanged += new System.EventHandler(this.InterpolationSettingsChangedHandler);
      // 
      // BlendViewInterface
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(tableLayoutPanel1);
      this.Name = "BlendViewInterface";
      this.Size = new System.Drawing.Size(358, 494);
      groupBox2.ResumeLayout(false);
      groupBox3.ResumeLayout(false);
      groupBox4.ResumeLayout(false);
      tableLayoutPanel1.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.stepsUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.loSlopeUpDown)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private Cyotek.ColorPaletteEditor.Windows.Forms.SimpleColorEditor simpleColorEditor1;
    private Cyotek.ColorPaletteEditor.Windows.Forms.SimpleColorEditor simpleColorEditor2;
    private Cyotek.Windows.Forms.SimpleLabel simpleLabel1;
    private Cyotek.Windows.Forms.IntegerUpDown loSlopeUpDown;
    private ApplicationServices.Views.PaletteContextMenu contextMenuStrip1;
    private Windows.Forms.PeColorGrid peColorGrid1;
    private System.Windows.Forms.GroupBox groupBox1;
    private Cyotek.Windows.Forms.IntegerUpDown stepsUpDown;
    private System.Windows.Forms.Label loSlopeLabel;
    private System.Windows.Forms.Label stepsLabel;
    private System.Windows.Forms.RadioButton inclusiveRadioButton;
    private System.Windows.Forms.RadioButton exclusiveRadioButton;
    private System.Windows.Forms.Button addButton;
  }
}
