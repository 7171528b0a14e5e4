namespace Cyotek.Slicr.Ui
{
  partial class OutputOptionsEditor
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

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.linkFormatSettings = new Cyotek.Windows.Forms.LinkLabel();
      this.txtFileName = new Cyotek.Windows.Forms.ComboBox();
      this.lblFileName = new System.Windows.Forms.Label();
      this.cmbFormat = new ImageFormatComboBox();
      this.lblFormat = new System.Windows.Forms.Label();
      this.pbFileName = new ParameterMenuButton();
      this.lblLeadingZeros = new System.Windows.Forms.Label();
      this.cmbLeadingZeros = new Cyotek.Windows.Forms.EnumEditorComboBox();
      this.SuspendLayout();
      // 
      // linkFormatSettings
      // 
      this.linkFormatSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.linkFormatSettings.Location = new System.Drawing.Point(264, 19);
      this.linkFormatSettings.Name = ResourceLookup.GetString(10277);
      this.linkFormatSettings.Size = new System.Drawing.Size(123, 14);
      this.linkFormatSettings.TabIndex = 2;
      this.linkFormatSettings.Text = ResourceLookup.GetString(10346);
      this.linkFormatSettings.Click += new System.EventHandler(this.linkFormatSettings_Click);
      // 
      // txtFileName
      // 
      this.txtFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.txtFileName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.txtFileName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
      this.txtFileName.Location = new System.Drawing.Point(0, 67);
      this.txtFileName.Name = ResourceLookup.GetString(10355);
      this.txtFileName.Size = new System.Drawing.Size(355, 21);
      this.txtFileName.TabIndex = 4;
      this.txtFileName.TextChanged += new System.EventHandler(this.cmbFileName_TextChanged);
      // 
      // lblFileName
      // 
      this.lblFileName.AutoSize = true;
      this.lblFileName.Location = new System.Drawing.Point(-3, 51);
      this.lblFileName.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
      this.lblFileName.Name = ResourceLookup.GetString(10167);
      this.lblFileName.Size = new System.Drawing.Size(107, 13);
      this.lblFileName.TabIndex = 3;
      this.lblFileName.Text = ResourceLookup.GetString(10253);
      // 
      // cmbFormat
      // 
      this.cmbFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.cmbFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbFormat.FormattingEnabled = true;
      this.cmbFormat.ItemHeight = 17;
      this.cmbFormat.Location = new System.Drawing.Point(0, 16);
      this.cmbFormat.Name = ResourceLookup.GetString(10414);
      this.cmbFormat.Size = new System.Drawing.Size(258, 23);
      this.cmbFormat.TabIndex = 1;
      this.cmbFormat.SelectedIndexChanged += new System.EventHandler(this.cmbFormat_SelectedIndexChanged);
      // 
      // lblFormat
      // 
      this.lblFormat.AutoSize = true;
      this.lblFormat.Location = new System.Drawing.Point(-3, 0);
      this.lblFormat.Name = ResourceLookup.GetString(10425);
      this.lblFormat.Size = new System.Drawing.Size(71, 13);
      this.lblFormat.TabIndex = 0;
      this.lblFormat.Text = ResourceLookup.GetString(10487);
      // 
      // pbFileName
      // 
      this.pbFileName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.pbFileName.Binding = this.txtFileName;
      this.pbFileName.Location = new System.Drawing.Point(361, 67);
      this.pbFileName.Name = ResourceLookup.GetString(10222);
      this.pbFileName.Size = new System.Drawing.Size(23, 23);
      this.pbFileName.TabIndex = 5;
      this.pbFileName.UseVisualStyleBackColor = true;
      // 
      // lblLeadingZeros
      // 
      this.lblLeadingZeros.AutoSize = true;
      this.lblLeadingZeros.Location = new System.Drawing.Point(-3, 100);
      this.lblLeadingZeros.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
      this.lblLeadingZeros.Name = ResourceLookup.GetString(10135);
      this.lblLeadingZeros.Size = new System.Drawing.Size(95, 13);
      this.lblLeadingZeros.TabIndex = 6;
      this.lblLeadingZeros.Text = ResourceLookup.GetString(10434);
      // 
      // cmbLeadingZeros
      // 
      this.cmbLeadingZeros.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.cmbLeadingZeros.FormattingEnabled = true;
      this.cmbLeadingZeros.ItemHeight = 17;
      this.cmbLeadingZeros.Location = new System.Drawing.Point(0, 116);
      this.cmbLeadingZeros.Name = ResourceLookup.GetString(10375);
      this.cmbLeadingZeros.Size = new System.Drawing.Size(258, 23);
      this.cmbLeadingZeros.TabIndex = 7;
      this.cmbLeadingZeros.SelectedIndexChanged += new System.EventHandler(this.LeadingZeroStyleComboBox_SelectedIndexChanged);
      // 
      // OutputOptionsEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.cmbLeadingZeros);
      this.Controls.Add(this.lblLeadingZeros);
      this.Controls.Add(this.pbFileName);
      this.Controls.Add(this.linkFormatSettings);
      this.Controls.Add(this.txtFileName);
      this.Controls.Add(this.lblFileName);
      this.Controls.Add(this.cmbFormat);
      this.Controls.Add(this.lblFormat);
      this.Name = ResourceLookup.GetString(10234);
      this.Size = new System.Drawing.Size(387, 215);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private Cyotek.Windows.Forms.LinkLabel linkFormatSettings;
    private Cyotek.Windows.Forms.ComboBox txtFileName;
    private System.Windows.Forms.Label lblFileName;
    private ImageFormatComboBox cmbFormat;
    private System.Windows.Forms.Label lblFormat;
    private ParameterMenuButton pbFileName;
    private System.Windows.Forms.Label lblLeadingZeros;
    private Cyotek.Windows.Forms.EnumEditorComboBox cmbLeadingZeros;
  }
}
