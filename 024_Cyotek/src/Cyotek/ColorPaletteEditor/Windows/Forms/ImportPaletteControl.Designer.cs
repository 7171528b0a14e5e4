namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  partial class ImportPaletteControl
  {
    private System.ComponentModel.IContainer components = null;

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
      this.components = new System.ComponentModel.Container();
      this.groupBoxPalette = new System.Windows.Forms.GroupBox();
      this.checkBoxIgnoreDuplicates = new System.Windows.Forms.CheckBox();
      this.buttonBrowse = new System.Windows.Forms.Button();
      this.textBoxFileName = new System.Windows.Forms.TextBox();
      this.labelFileName = new System.Windows.Forms.Label();
      this.errorProvider = new Cyotek.Windows.Forms.ErrorProvider(this.components);
      this.splitContainer = new Cyotek.Windows.Forms.SplitContainer();
      this.groupBoxOriginalColors = new System.Windows.Forms.GroupBox();
      this.originalColorGrid = new PeColorGrid();
      this.groupBoxResult = new System.Windows.Forms.GroupBox();
      this.previewColorGrid = new PeColorGrid();
      this.groupBoxPalette.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
      this.splitContainer.Panel1.SuspendLayout();
      this.splitContainer.Panel2.SuspendLayout();
      this.splitContainer.SuspendLayout();
      this.groupBoxOriginalColors.SuspendLayout();
      this.groupBoxResult.SuspendLayout();
      this.SuspendLayout();
      //
      // groupBoxPalette
      //
      this.groupBoxPalette.Controls.Add(this.checkBoxIgnoreDuplicates);
      this.groupBoxPalette.Controls.Add(this.buttonBrowse);
      this.groupBoxPalette.Controls.Add(this.textBoxFileName);
      this.groupBoxPalette.Controls.Add(this.labelFileName);
      this.groupBoxPalette.Dock = System.Windows.Forms.DockStyle.Top;
      this.groupBoxPalette.Location = new System.Drawing.Point(0, 0);
      this.groupBoxPalette.Name = "groupBoxPalette";
      this.groupBoxPalette.Size = new System.Drawing.Size(386, 86);
      this.groupBoxPalette.TabIndex = 0;
      this.groupBoxPalette.TabStop = false;
      this.groupBoxPalette.Text = "Palette";
      //
      // checkBoxIgnoreDuplicates
      //
      this.checkBoxIgnoreDuplicates.AutoSize = true;
      this.checkBoxIgnoreDuplicates.Checked = true;
      this.checkBoxIgnoreDuplicates.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxIgnoreDuplicates.Location = new System.Drawing.Point(6, 58);
      this.checkBoxIgnoreDuplicates.Name = "checkBoxIgnoreDuplicates";
      this.checkBoxIgnoreDuplicates.Size = new System.Drawing.Size(128, 17);
      this.checkBoxIgnoreDuplicates.TabIndex = 3;
      this.checkBoxIgnoreDuplicates.Text = "Skip &duplicates";
      this.checkBoxIgnoreDuplicates.UseVisualStyleBackColor = true;
      this.checkBoxIgnoreDuplicates.CheckedChanged += new System.EventHandler(this.checkBoxIgnoreDuplicates_CheckedChanged);
      //
      // buttonBrowse
      //
      this.buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonBrowse.Location = new System.Drawing.Point(305, 30);
      this.buttonBrowse.Name = "buttonBrowse";
      this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
      this.buttonBrowse.TabIndex = 2;
      this.buttonBrowse.Text = "&Browse...";
      this.buttonBrowse.UseVisualStyleBackColor = true;
      this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
      //
      // textBoxFileName
      //
      this.textBoxFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.textBoxFileName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.textBoxFileName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
      this.textBoxFileName.Location = new System.Drawing.Point(6, 32);
      this.textBoxFileName.Name = "textBoxFileName";
      this.textBoxFileName.Size = new System.Drawing.Size(293, 20);
      this.textBoxFileName.TabIndex = 1;
      this.textBoxFileName.TextChanged += new System.EventHandler(this.textBoxFileName_TextChanged);
      //
      // labelFileName
      //
      this.labelFileName.AutoSize = true;
      this.labelFileName.Location = new System.Drawing.Point(3, 16);
      this.labelFileName.Name = "labelFileName";
      this.labelFileName.Size = new System.Drawing.Size(52, 13);
      this.labelFileName.TabIndex = 0;
      this.labelFileName.Text = "&File Name:";
      //
      // splitContainer
      //
      this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer.Location = new System.Drawing.Point(0, 86);
      this.splitContainer.Name = "splitContainer";
      this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
      //
      // splitContainer.Panel1
      //
      this.splitContainer.Panel1.Controls.Add(this.groupBoxOriginalColors);
      //
      // splitContainer.Panel2
      //
      this.splitContainer.Panel2.Controls.Add(this.groupBoxResult);
      this.splitContainer.Size = new System.Drawing.Size(386, 268);
      this.splitContainer.SplitterDistance = 130;
      this.splitContainer.TabIndex = 1;
      //
      // groupBoxOriginalColors
      //
      this.groupBoxOriginalColors.Controls.Add(this.originalColorGrid);
      this.groupBoxOriginalColors.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBoxOriginalColors.Location = new System.Drawing.Point(0, 0);
      this.groupBoxOriginalColors.Name = "groupBoxOriginalColors";
      this.groupBoxOriginalColors.Size = new System.Drawing.Size(386, 130);
      this.groupBoxOriginalColors.TabIndex = 0;
      this.groupBoxOriginalColors.TabStop = false;
      this.groupBoxOriginalColors.Text = "Original Colors";
      //
      // originalColorGrid
      //
      this.originalColorGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.originalColorGrid.CompareColors = null;
      this.originalColorGrid.Location = new System.Drawing.Point(6, 19);
      this.originalColorGrid.Name = "originalColorGrid";
      this.originalColorGrid.Size = new System.Drawing.Size(374, 105);
      this.originalColorGrid.TabIndex = 0;
      //
      // groupBoxResult
      //
      this.groupBoxResult.Controls.Add(this.previewColorGrid);
      this.groupBoxResult.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBoxResult.Location = new System.Drawing.Point(0, 0);
      this.groupBoxResult.Name = "groupBoxResult";
      this.groupBoxResult.Size = new System.Drawing.Size(386, 130);
      this.groupBoxResult.TabIndex = 1;
      this.groupBoxResult.TabStop = false;
      this.groupBoxResult.Text = "Result";
      //
      // previewColorGrid
      //
      this.previewColorGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.previewColorGrid.CompareColors = null;
      this.previewColorGrid.Location = new System.Drawing.Point(6, 19);
      this.previewColorGrid.Name = "previewColorGrid";
      this.previewColorGrid.Size = new System.Drawing.Size(374, 105);
      this.previewColorGrid.TabIndex = 0;
      //
      // ImportPaletteControl
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainer);
      this.Controls.Add(this.groupBoxPalette);
      this.Name = "ImportPaletteControl";
      this.Size = new System.Drawing.Size(386, 354);
      this.groupBoxPalette.ResumeLayout(false);
      this.groupBoxPalette.PerformLayout();
      this.splitContainer.Panel1.ResumeLayout(false);
      this.splitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
      this.splitContainer.ResumeLayout(false);
      this.groupBoxOriginalColors.ResumeLayout(false);
      this.groupBoxResult.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.GroupBox groupBoxPalette;

    private System.Windows.Forms.CheckBox checkBoxIgnoreDuplicates;

    private System.Windows.Forms.Button buttonBrowse;

    private System.Windows.Forms.TextBox textBoxFileName;

    private System.Windows.Forms.Label labelFileName;

    private Cyotek.Windows.Forms.ErrorProvider errorProvider;

    private Cyotek.Windows.Forms.SplitContainer splitContainer;

    private System.Windows.Forms.GroupBox groupBoxOriginalColors;

    private PeColorGrid originalColorGrid;

    private System.Windows.Forms.GroupBox groupBoxResult;

    private PeColorGrid previewColorGrid;
  }
}
