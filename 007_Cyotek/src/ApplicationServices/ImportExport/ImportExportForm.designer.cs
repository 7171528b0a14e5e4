namespace Cyotek.ApplicationServices.ImportExport
{
  partial class ImportExportForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Windows Form Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if(disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this._labelCaption = new System.Windows.Forms.Label();
      this._buttonBack = new System.Windows.Forms.Button();
      this._buttonNext = new System.Windows.Forms.Button();
      this._buttonCancel = new System.Windows.Forms.Button();
      this._listBox = new System.Windows.Forms.ListBox();
      this._groupBoxImportExportDescription = new System.Windows.Forms.GroupBox();
      this._labelDescription = new System.Windows.Forms.Label();
      this._panelPageHost = new System.Windows.Forms.Panel();
      this._panel = new System.Windows.Forms.Panel();
      this._groupBox = new Cyotek.Windows.Forms.SeparatorControl();
      this._pictureBox = new System.Windows.Forms.PictureBox();
      this._groupBoxImportExportDescription.SuspendLayout();
      this._panel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // _labelCaption
      // 
      this._labelCaption.AutoSize = true;
      this._labelCaption.Location = new System.Drawing.Point(-3, 0);
      this._labelCaption.Name = "_labelCaption";
      this._labelCaption.Size = new System.Drawing.Size(143, 13);
      this._labelCaption.TabIndex = 0;
      this._labelCaption.Text = "Select an import/export option:";
      // 
      // _buttonBack
      // 
      this._buttonBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._buttonBack.Enabled = false;
      this._buttonBack.Location = new System.Drawing.Point(401, 381);
      this._buttonBack.Name = "_buttonBack";
      this._buttonBack.Size = new System.Drawing.Size(75, 23);
      this._buttonBack.TabIndex = 2;
      this._buttonBack.Text = "&Back";
      this._buttonBack.UseVisualStyleBackColor = true;
      this._buttonBack.Click += new System.EventHandler(this._buttonBack_Click);
      // 
      // _buttonNext
      // 
      this._buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._buttonNext.Enabled = false;
      this._buttonNext.Location = new System.Drawing.Point(482, 381);
      this._buttonNext.Margin = new System.Windows.Forms.Padding(3, 3, 6, 3);
      this._buttonNext.Name = "_buttonNext";
      this._buttonNext.Size = new System.Drawing.Size(75, 23);
      this._buttonNext.TabIndex = 3;
      this._buttonNext.Text = "&Next";
      this._buttonNext.UseVisualStyleBackColor = true;
      this._buttonNext.Click += new System.EventHandler(this._buttonNext_Click);
      // 
      // _buttonCancel
      // 
      this._buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._buttonCancel.Location = new System.Drawing.Point(566, 381);
      this._buttonCancel.Name = "_buttonCancel";
      this._buttonCancel.Size = new System.Drawing.Size(75, 23);
      this._buttonCancel.TabIndex = 4;
      this._buttonCancel.Text = "&Cancel";
      this._buttonCancel.UseVisualStyleBackColor = true;
      this._buttonCancel.Click += new System.EventHandler(this._buttonCancel_Click);
      // 
      // _listBox
      // 
      this._listBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._listBox.FormattingEnabled = true;
      this._listBox.IntegralHeight = false;
      this._listBox.Location = new System.Drawing.Point(0, 16);
      this._listBox.Name = "_listBox";
      this._listBox.Size = new System.Drawing.Size(423, 230);
      this._listBox.TabIndex = 1;
      this._listBox.SelectedIndexChanged += new System.EventHandler(this._listBox_SelectedIndexChanged);
      this._listBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._listBox_MouseDoubleClick);
      // 
      // _groupBoxImportExportDescription
      // 
      this._groupBoxImportExportDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._groupBoxImportExportDescription.Controls.Add(this._labelDescription);
      this._groupBoxImportExportDescription.Location = new System.Drawing.Point(0, 252);
      this._groupBoxImportExportDescription.Margin = new System.Windows.Forms.Padding(3, 3, 3, 9);
      this._groupBoxImportExportDescription.Name = "_groupBoxImportExportDescription";
      this._groupBoxImportExportDescription.Size = new System.Drawing.Size(423, 100);
      this._groupBoxImportExportDescription.TabIndex = 2;
      this._groupBoxImportExportDescription.TabStop = false;
      this._groupBoxImportExportDescription.Text = "Format Description";
      // 
      // _labelDescription
      // 
      this._labelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._labelDescription.AutoEllipsis = true;
      this._labelDescription.Location = new System.Drawing.Point(6, 16);
      this._labelDescription.Name = "_labelDescription";
      this._labelDescription.Size = new System.Drawing.Size(411, 81);
      this._labelDescription.TabIndex = 0;
      // 
      // _panelPageHost
      // 
      this._panelPageHost.Location = new System.Drawing.Point(150, 3);
      this._panelPageHost.Name = "_panelPageHost";
      this._panelPageHost.Size = new System.Drawing.Size(42, 91);
      this._panelPageHost.TabIndex = 1;
      this._panelPageHost.Visible = false;
      // 
      // _panel
      // 
      this._panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._panel.Controls.Add(this._labelCaption);
      this._panel.Controls.Add(this._listBox);
      this._panel.Controls.Add(this._groupBoxImportExportDescription);
      this._panel.Location = new System.Drawing.Point(218, 12);
      this._panel.Name = "_panel";
      this._panel.Size = new System.Drawing.Size(423, 352);
      this._panel.TabIndex = 0;
      // 
      // _groupBox
      // 
      this._groupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._groupBox.Location = new System.Drawing.Point(12, 370);
      this._groupBox.Name = "_groupBox";
      this._groupBox.Size = new System.Drawing.Size(629, 5);
      // 
      // _pictureBox
      // 
      this._pictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this._pictureBox.Image = global::Cyotek.ApplicationServices.ImportExport.Properties.Resources.Image;
      this._pictureBox.Location = new System.Drawing.Point(12, 12);
      this._pictureBox.Name = "_pictureBox";
      this._pictureBox.Size = new System.Drawing.Size(200, 350);
      this._pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this._pictureBox.TabIndex = 0;
      this._pictureBox.TabStop = false;
      // 
      // ImportExportForm
      // 
      this.AcceptButton = this._buttonNext;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._buttonCancel;
      this.ClientSize = new System.Drawing.Size(653, 416);
      this.Controls.Add(this._pictureBox);
      this.Controls.Add(this._panelPageHost);
      this.Controls.Add(this._panel);
      this.Controls.Add(this._buttonCancel);
      this.Controls.Add(this._buttonNext);
      this.Controls.Add(this._buttonBack);
      this.Controls.Add(this._groupBox);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.HelpButton = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ImportExportForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Import / Export Options";
      this._groupBoxImportExportDescription.ResumeLayout(false);
      this._panel.ResumeLayout(false);
      this._panel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.Label _labelCaption;
    private System.Windows.Forms.Button _buttonBack;
    private System.Windows.Forms.Button _buttonNext;
    private System.Windows.Forms.Button _buttonCancel;
    private System.Windows.Forms.ListBox _listBox;
    private System.Windows.Forms.GroupBox _groupBoxImportExportDescription;
    private System.Windows.Forms.Label _labelDescription;
    private Cyotek.Windows.Forms.SeparatorControl _groupBox;
    private System.Windows.Forms.PictureBox _pictureBox;
    private System.Windows.Forms.Panel _panelPageHost;
    private System.Windows.Forms.Panel _panel;
  }
}
