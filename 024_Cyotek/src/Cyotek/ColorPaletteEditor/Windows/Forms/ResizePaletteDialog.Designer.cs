namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  partial class ResizePaletteDialog
  {
    #region Instance Fields

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.GroupBox _optionsGroupBox;

    private System.Windows.Forms.Button _okButton;

    private System.Windows.Forms.Button _cancelButton;

    private Cyotek.Windows.Forms.ColorButton _backgroundColorButton;

    private System.Windows.Forms.Label _backgroundColorLabel;

    private Cyotek.Windows.Forms.IntegerUpDown _entryCountUpDown;
    private System.Windows.Forms.Label _entryCountLabel;
    private System.Windows.Forms.GroupBox _previewGroupBox;
    private PeColorGrid _previewColorGrid;
    private Cyotek.Windows.Forms.FlowLayoutPanel _optionsFlowLayoutPanel;

    #endregion Instance Fields

    #region Instance Methods

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(System.Boolean disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._optionsGroupBox = new System.Windows.Forms.GroupBox();
      this._optionsFlowLayoutPanel = new Cyotek.Windows.Forms.FlowLayoutPanel();
      this._entryCountLabel = new System.Windows.Forms.Label();
      this._entryCountUpDown = new Cyotek.Windows.Forms.IntegerUpDown();
      this._backgroundColorLabel = new System.Windows.Forms.Label();
      this._backgroundColorButton = new Cyotek.Windows.Forms.ColorButton();
      this._okButton = new System.Windows.Forms.Button();
      this._cancelButton = new System.Windows.Forms.Button();
      this._previewGroupBox = new System.Windows.Forms.GroupBox();
      this._previewColorGrid = new Cyotek.ColorPaletteEditor.Windows.Forms.PeColorGrid();
      this._optionsGroupBox.SuspendLayout();
      this._optionsFlowLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._entryCountUpDown)).BeginInit();
      this._previewGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // _optionsGroupBox
      // 
      this._optionsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._optionsGroupBox.Controls.Add(this._optionsFlowLayoutPanel);
      this._optionsGroupBox.Location = new System.Drawing.Point(12, 12);
      this._optionsGroupBox.Name = "_optionsGroupBox";
      this._optionsGroupBox.Size = new System.Drawing.Size(330, 89);
      this._optionsGroupBox.TabIndex = 0;
      this._optionsGroupBox.TabStop = false;
      this._optionsGroupBox.Text = "Options";
      // 
      // _optionsFlowLayoutPanel
      // 
      this._optionsFlowLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._optionsFlowLayoutPanel.Controls.Add(this._entryCountLabel);
      this._optionsFlowLayoutPanel.Controls.Add(this._entryCountUpDown);
      this._optionsFlowLayoutPanel.Controls.Add(this._backgroundColorLabel);
      this._optionsFlowLayoutPanel.Controls.Add(this._backgroundColorButton);
      this._optionsFlowLayoutPanel.Location = new System.Drawing.Point(6, 19);
      this._optionsFlowLayoutPanel.Name = "_optionsFlowLayoutPanel";
      this._optionsFlowLayoutPanel.Size = new System.Drawing.Size(318, 64);
      this._optionsFlowLayoutPanel.TabIndex = 0;
      // 
      // _entryCountLabel
      // 
      this._entryCountLabel.AutoSize = true;
      this._entryCountLabel.Location = new System.Drawing.Point(3, 4);
      this._entryCountLabel.Name = "_entryCountLabel";
      this._entryCountLabel.Size = new System.Drawing.Size(136, 13);
      this._entryCountLabel.TabIndex = 0;
      this._entryCountLabel.Text = "&New entry count (range 1):";
      // 
      // _entryCountUpDown
      // 
      this._optionsFlowLayoutPanel.SetFlowBreak(this._entryCountUpDown, Cyotek.Windows.Forms.FlowBreak.After);
      this._entryCountUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._entryCountUpDown.Location = new System.Drawing.Point(142, 3);
      this._entryCountUpDown.Maximum = 32767;
      this._entryCountUpDown.Minimum = 1;
      this._entryCountUpDown.Name = "_entryCountUpDown";
      this._entryCountUpDown.Size = new System.Drawing.Size(110, 20);
      this._entryCountUpDown.TabIndex = 1;
      this._entryCountUpDown.Value = 1;
      this._entryCountUpDown.ValueChanged += this.NumericUpDown1_ValueChanged;
      // 
      // _backgroundColorLabel
      // 
      this._backgroundColorLabel.AutoSize = true;
      this._backgroundColorLabel.Location = new System.Drawing.Point(3, 33);
      this._backgroundColorLabel.Name = "_backgroundColorLabel";
      this._backgroundColorLabel.Size = new System.Drawing.Size(70, 13);
      this._backgroundColorLabel.TabIndex = 2;
      this._backgroundColorLabel.Text = "New empty &color:";
      // 
      // _backgroundColorButton
      // 
      this._backgroundColorButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._backgroundColorButton.Location = new System.Drawing.Point(142, 29);
      this._backgroundColorButton.Name = "_backgroundColorButton";
      this._backgroundColorButton.Size = new System.Drawing.Size(110, 23);
      this._backgroundColorButton.TabIndex = 3;
      this._backgroundColorButton.UseVisualStyleBackColor = true;
      this._backgroundColorButton.ColorChanged += this.ButtonBoxColor_ColorChanged;
      // 
      // _okButton
      // 
      this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._okButton.Location = new System.Drawing.Point(348, 12);
      this._okButton.Name = "_okButton";
      this._okButton.Size = new System.Drawing.Size(75, 23);
      this._okButton.TabIndex = 2;
      this._okButton.Text = "&OK";
      this._okButton.UseVisualStyleBackColor = true;
      this._okButton.Click += this.OkButton_Click;
      // 
      // _cancelButton
      // 
      this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._cancelButton.Location = new System.Drawing.Point(348, 41);
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new System.Drawing.Size(75, 23);
      this._cancelButton.TabIndex = 3;
      this._cancelButton.Text = "&Cancel";
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += this.CancelButton_Click;
      // 
      // _previewGroupBox
      // 
      this._previewGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._previewGroupBox.Controls.Add(this._previewColorGrid);
      this._previewGroupBox.Location = new System.Drawing.Point(12, 107);
      this._previewGroupBox.Name = "_previewGroupBox";
      this._previewGroupBox.Size = new System.Drawing.Size(330, 235);
      this._previewGroupBox.TabIndex = 1;
      this._previewGroupBox.TabStop = false;
      this._previewGroupBox.Text = "Palette preview";
      // 
      // _previewColorGrid
      // 
      this._previewColorGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._previewColorGrid.CompareColors = null;
      this._previewColorGrid.Location = new System.Drawing.Point(6, 19);
      this._previewColorGrid.Name = "_previewColorGrid";
      this._previewColorGrid.Size = new System.Drawing.Size(318, 210);
      this._previewColorGrid.TabIndex = 0;
      // 
      // ResizePaletteDialog
      // 
      this.AcceptButton = this._okButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.CancelButton = this._cancelButton;
      this.ClientSize = new System.Drawing.Size(435, 354);
      this.Controls.Add(this._previewGroupBox);
      this.Controls.Add(this._okButton);
      this.Controls.Add(this._cancelButton);
      this.Controls.Add(this._optionsGroupBox);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
      this.HelpButton = true;
      this.HelpTopic = "resizepaletteform.htm";
      this.Name = "ResizePaletteDialog";
      this.Text = "Change Palette Size";
      this._optionsGroupBox.ResumeLayout(false);
      this._optionsFlowLayoutPanel.ResumeLayout(false);
      this._optionsFlowLayoutPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._entryCountUpDown)).EndInit();
      this._previewGroupBox.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion Instance Methods
  }
}
