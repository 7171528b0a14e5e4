namespace Cyotek.ApplicationServices.Windows.Forms
{
  partial class WelcomeDialog
  {
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._productNameLabel = new Cyotek.Windows.Forms.HeaderLabel();
      this._aboutBoxImage = new System.Windows.Forms.PictureBox();
      this._whatsNewLabel = new System.Windows.Forms.Label();
      this._supportLabel = new System.Windows.Forms.Label();
      this._helpLabel = new System.Windows.Forms.Label();
      this._copyrightLabel = new System.Windows.Forms.Label();
      this._revisionHistoryLinkLabel = new Cyotek.Windows.Forms.LinkLabel();
      this._visitForumsLinkLabel = new Cyotek.Windows.Forms.LinkLabel();
      this._reportBugsLinkLabel = new Cyotek.Windows.Forms.LinkLabel();
      this._getStartedLinkLabel = new Cyotek.Windows.Forms.LinkLabel();
      this._helpContentsLinkLabel = new Cyotek.Windows.Forms.LinkLabel();
      this._loadSampleLinkLabel = new Cyotek.Windows.Forms.LinkLabel();
      this._closeButton = new System.Windows.Forms.Button();
      this._footerLine = new Cyotek.Windows.Forms.Line();
      this._headerGroupBox = new Cyotek.Windows.Forms.GroupBox();
      ((System.ComponentModel.ISupportInitialize)(this._aboutBoxImage)).BeginInit();
      this._headerGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // _productNameLabel
      // 
      this._productNameLabel.Location = new System.Drawing.Point(12, 16);
      this._productNameLabel.Name = "_productNameLabel";
      this._productNameLabel.Size = new System.Drawing.Size(220, 21);
      this._productNameLabel.TabIndex = 0;
      this._productNameLabel.Text = "Product Name";
      // 
      // _aboutBoxImage
      // 
      this._aboutBoxImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this._aboutBoxImage.Location = new System.Drawing.Point(321, 12);
      this._aboutBoxImage.Name = "_aboutBoxImage";
      this._aboutBoxImage.Size = new System.Drawing.Size(48, 48);
      this._aboutBoxImage.TabIndex = 2;
      this._aboutBoxImage.TabStop = false;
      // 
      // _whatsNewLabel
      // 
      this._whatsNewLabel.AutoSize = true;
      this._whatsNewLabel.Location = new System.Drawing.Point(9, 78);
      this._whatsNewLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
      this._whatsNewLabel.Name = "_whatsNewLabel";
      this._whatsNewLabel.Size = new System.Drawing.Size(65, 13);
      this._whatsNewLabel.TabIndex = 1;
      this._whatsNewLabel.Text = "What\'s New";
      // 
      // _supportLabel
      // 
      this._supportLabel.AutoSize = true;
      this._supportLabel.Location = new System.Drawing.Point(9, 126);
      this._supportLabel.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
      this._supportLabel.Name = "_supportLabel";
      this._supportLabel.Size = new System.Drawing.Size(66, 13);
      this._supportLabel.TabIndex = 3;
      this._supportLabel.Text = "Get Support";
      // 
      // _helpLabel
      // 
      this._helpLabel.AutoSize = true;
      this._helpLabel.Location = new System.Drawing.Point(9, 194);
      this._helpLabel.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
      this._helpLabel.Name = "_helpLabel";
      this._helpLabel.Size = new System.Drawing.Size(78, 13);
      this._helpLabel.TabIndex = 6;
      this._helpLabel.Text = "Getting Started";
      // 
      // _copyrightLabel
      // 
      this._copyrightLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this._copyrightLabel.AutoSize = true;
      this._copyrightLabel.Location = new System.Drawing.Point(9, 306);
      this._copyrightLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 6);
      this._copyrightLabel.Name = "_copyrightLabel";
      this._copyrightLabel.Size = new System.Drawing.Size(302, 13);
      this._copyrightLabel.TabIndex = 10;
      this._copyrightLabel.Text = "Copyright © Example Software. All Rights Reserved.";
      // 
      // _revisionHistoryLinkLabel
      // 
      this._revisionHistoryLinkLabel.Location = new System.Drawing.Point(33, 97);
      this._revisionHistoryLinkLabel.Margin = new System.Windows.Forms.Padding(24, 6, 3, 3);
      this._revisionHistoryLinkLabel.Name = "_revisionHistoryLinkLabel";
      this._revisionHistoryLinkLabel.Size = new System.Drawing.Size(181, 14);
      this._revisionHistoryLinkLabel.TabIndex = 2;
      this._revisionHistoryLinkLabel.Text = "See what\'s new in {0}";
      this._revisionHistoryLinkLabel.Click += new System.EventHandler(this.ShowRevisionHistoryLinkLabel_Click);
      // 
      // _visitForumsLinkLabel
      // 
      this._visitForumsLinkLabel.Location = new System.Drawing.Point(33, 145);
      this._visitForumsLinkLabel.Margin = new System.Windows.Forms.Padding(24, 6, 3, 3);
      this._visitForumsLinkLabel.Name = "_visitForumsLinkLabel";
      this._visitForumsLinkLabel.Size = new System.Drawing.Size(164, 14);
      this._visitForumsLinkLabel.TabIndex = 4;
      this._visitForumsLinkLabel.Text = "Visit the {0} forums";
      this._visitForumsLinkLabel.Click += new System.EventHandler(this.VisitForumsLinkLabel_Click);
      // 
      // _reportBugsLinkLabel
      // 
      this._reportBugsLinkLabel.Location = new System.Drawing.Point(33, 165);
      this._reportBugsLinkLabel.Margin = new System.Windows.Forms.Padding(24, 3, 3, 3);
      this._reportBugsLinkLabel.Name = "_reportBugsLinkLabel";
      this._reportBugsLinkLabel.Size = new System.Drawing.Size(173, 14);
      this._reportBugsLinkLabel.TabIndex = 5;
      this._reportBugsLinkLabel.Text = "Report a bug or request a feature";
      this._reportBugsLinkLabel.Click += new System.EventHandler(this.ReportBugsLinkLabel_Click);
      // 
      // _getStartedLinkLabel
      // 
      this._getStartedLinkLabel.Location = new System.Drawing.Point(33, 213);
      this._getStartedLinkLabel.Margin = new System.Windows.Forms.Padding(24, 6, 3, 3);
      this._getStartedLinkLabel.Name = "_getStartedLinkLabel";
      this._getStartedLinkLabel.Size = new System.Drawing.Size(115, 14);
      this._getStartedLinkLabel.TabIndex = 7;
      this._getStartedLinkLabel.Text = "Getting started guide";
      this._getStartedLinkLabel.Click += new System.EventHandler(this.VisitWikiLinkLabel_Click);
      // 
      // _helpContentsLinkLabel
      // 
      this._helpContentsLinkLabel.Location = new System.Drawing.Point(33, 233);
      this._helpContentsLinkLabel.Margin = new System.Windows.Forms.Padding(24, 3, 3, 3);
      this._helpContentsLinkLabel.Name = "_helpContentsLinkLabel";
      this._helpContentsLinkLabel.Size = new System.Drawing.Size(107, 14);
      this._helpContentsLinkLabel.TabIndex = 8;
      this._helpContentsLinkLabel.Text = "Help contents";
      this._helpContentsLinkLabel.Click += new System.EventHandler(this.VisitWebsiteButton_Click);
      // 
      // _loadSampleLinkLabel
      // 
      this._loadSampleLinkLabel.Location = new System.Drawing.Point(33, 253);
      this._loadSampleLinkLabel.Margin = new System.Windows.Forms.Padding(24, 3, 3, 3);
      this._loadSampleLinkLabel.Name = "_loadSampleLinkLabel";
      this._loadSampleLinkLabel.Size = new System.Drawing.Size(88, 14);
      this._loadSampleLinkLabel.TabIndex = 9;
      this._loadSampleLinkLabel.Text = "Load a sample";
      this._loadSampleLinkLabel.Click += new System.EventHandler(this.VisitSampleLinkLabel_Clicked);
      // 
      // _closeButton
      // 
      this._closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._closeButton.Location = new System.Drawing.Point(294, 337);
      this._closeButton.Name = "_closeButton";
      this._closeButton.Size = new System.Drawing.Size(75, 23);
      this._closeButton.TabIndex = 11;
      this._closeButton.Text = "Close";
      this._closeButton.UseVisualStyleBackColor = true;
      this._closeButton.Click += new System.EventHandler(this.CloseButton_Click);
      // 
      // _footerLine
      // 
      this._footerLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._footerLine.Location = new System.Drawing.Point(12, 328);
      this._footerLine.Name = "_footerLine";
      this._footerLine.Size = new System.Drawing.Size(357, 3);
      // 
      // _headerGroupBox
      // 
      this._headerGroupBox.BackColor = System.Drawing.SystemColors.Window;
      this._headerGroupBox.Borders = System.Windows.Forms.Border3DSide.Bottom;
      this._headerGroupBox.Controls.Add(this._aboutBoxImage);
      this._headerGroupBox.Controls.Add(this._productNameLabel);
      this._headerGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
      this._headerGroupBox.Location = new System.Drawing.Point(0, 0);
      this._headerGroupBox.Name = "_headerGroupBox";
      this._headerGroupBox.Size = new System.Drawing.Size(381, 72);
      this._headerGroupBox.TabIndex = 12;
      this._headerGroupBox.TabStop = false;
      this._headerGroupBox.Text = "";
      // 
      // WelcomeDialog
      // 
      this.AcceptButton = this._closeButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._closeButton;
      this.ClientSize = new System.Drawing.Size(381, 372);
      this.Controls.Add(this._headerGroupBox);
      this.Controls.Add(this._footerLine);
      this.Controls.Add(this._closeButton);
      this.Controls.Add(this._loadSampleLinkLabel);
      this.Controls.Add(this._helpContentsLinkLabel);
      this.Controls.Add(this._getStartedLinkLabel);
      this.Controls.Add(this._reportBugsLinkLabel);
      this.Controls.Add(this._visitForumsLinkLabel);
      this.Controls.Add(this._revisionHistoryLinkLabel);
      this.Controls.Add(this._copyrightLabel);
      this.Controls.Add(this._helpLabel);
      this.Controls.Add(this._supportLabel);
      this.Controls.Add(this._whatsNewLabel);
      this.Name = "WelcomeDialog";
      this.Text = "WelcomeDialog";
      ((System.ComponentModel.ISupportInitialize)(this._aboutBoxImage)).EndInit();
      this._headerGroupBox.ResumeLayout(false);
      this._headerGroupBox.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private Cyotek.Windows.Forms.HeaderLabel _productNameLabel;
    private System.Windows.Forms.PictureBox _aboutBoxImage;
    private System.Windows.Forms.Label _whatsNewLabel;
    private System.Windows.Forms.Label _supportLabel;
    private System.Windows.Forms.Label _helpLabel;
    private System.Windows.Forms.Label _copyrightLabel;
    private Cyotek.Windows.Forms.LinkLabel _revisionHistoryLinkLabel;
    private Cyotek.Windows.Forms.LinkLabel _visitForumsLinkLabel;
    private Cyotek.Windows.Forms.LinkLabel _reportBugsLinkLabel;
    private Cyotek.Windows.Forms.LinkLabel _getStartedLinkLabel;
    private Cyotek.Windows.Forms.LinkLabel _helpContentsLinkLabel;
    private Cyotek.Windows.Forms.LinkLabel _loadSampleLinkLabel;
    private System.Windows.Forms.Button _closeButton;
    private Cyotek.Windows.Forms.Line _footerLine;
    private Cyotek.Windows.Forms.GroupBox _headerGroupBox;
  }
}
