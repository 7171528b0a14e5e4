namespace Cyotek.Web.Crawler.Ui
{
  partial class LinkInfoPropertiesDialog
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
      System.Windows.Forms.Label localFileNameLabel;
      Cyotek.Windows.Forms.GroupBox responseGroupBox;
      System.Windows.Forms.Label durationLabel;
      System.Windows.Forms.Label sizeLabel;
      System.Windows.Forms.Label skippedLabel;
      System.Windows.Forms.Label errorLabel;
      System.Windows.Forms.Label statusLabel;
      System.Windows.Forms.Label contentTypeLabel;
      System.Windows.Forms.Label downloadedLabel;
      Cyotek.Windows.Forms.GroupBox addressGroupBox;
      System.Windows.Forms.Label urlLabel;
      Cyotek.Windows.Forms.GroupBox documentGroupBox;
      System.Windows.Forms.Label lastModifiedLabel;
      System.Windows.Forms.Label titleLabel;
      System.Windows.Forms.Label descriptionLabel;
      System.Windows.Forms.ListViewGroup responseHeadersGroup = new System.Windows.Forms.ListViewGroup("Response Headers", System.Windows.Forms.HorizontalAlignment.Left);
      System.Windows.Forms.ListViewGroup requestHeadersGroup = new System.Windows.Forms.ListViewGroup("Request Headers", System.Windows.Forms.HorizontalAlignment.Left);
      this._durationTextBox = new System.Windows.Forms.TextBox();
      this._exceptionLinkLabel = new Cyotek.Windows.Forms.LinkLabel();
      this._sizeTextBox = new System.Windows.Forms.TextBox();
      this._skippedReasonTextBox = new System.Windows.Forms.TextBox();
      this._errorTextBox = new System.Windows.Forms.TextBox();
      this._statusTextBox = new System.Windows.Forms.TextBox();
      this._downloadedTextBox = new System.Windows.Forms.TextBox();
      this._contentTypeTextBox = new System.Windows.Forms.TextBox();
      this._redirectOpenLinkButton = new System.Windows.Forms.Button();
      this._redirectTextBox = new System.Windows.Forms.TextBox();
      this._redirectLabel = new System.Windows.Forms.Label();
      this._openLinkButton = new System.Windows.Forms.Button();
      this._urlTextBox = new System.Windows.Forms.TextBox();
      this._lastModifiedTextBox = new System.Windows.Forms.TextBox();
      this._descriptionTextBox = new System.Windows.Forms.TextBox();
      this._documentTitleTextBox = new System.Windows.Forms.TextBox();
      this._closeButton = new System.Windows.Forms.Button();
      this._toolTip = new System.Windows.Forms.ToolTip(this.components);
      this._editSourceButton = new System.Windows.Forms.Button();
      this._openLocalFolderButton = new System.Windows.Forms.Button();
      this._openLocalFileButton = new System.Windows.Forms.Button();
      this.groupBoxOpenLocal = new Cyotek.Windows.Forms.GroupBox();
      this._localFileNameTextBox = new System.Windows.Forms.TextBox();
      this._tabControl = new System.Windows.Forms.TabControl();
      this._tabProperties = new System.Windows.Forms.TabPage();
      this._tabInfo = new System.Windows.Forms.TabPage();
      this._tabResponseHeaders = new System.Windows.Forms.TabPage();
      this._responseHeaders = new Cyotek.Windows.Forms.ListView();
      this._nameColumnHeader = new System.Windows.Forms.ColumnHeader();
      this._valueColumnHeader = new System.Windows.Forms.ColumnHeader();
      this._headersContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this._copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this._menuSeparator = new System.Windows.Forms.ToolStripSeparator();
      this._exportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this._tabIncomingLinks = new System.Windows.Forms.TabPage();
      this._tabOutgoingLinks = new System.Windows.Forms.TabPage();
      this._okButton = new System.Windows.Forms.Button();
      localFileNameLabel = new System.Windows.Forms.Label();
      responseGroupBox = new Cyotek.Windows.Forms.GroupBox();
      durationLabel = new System.Windows.Forms.Label();
      sizeLabel = new System.Windows.Forms.Label();
      skippedLabel = new System.Windows.Forms.Label();
      errorLabel = new System.Windows.Forms.Label();
      statusLabel = new System.Windows.Forms.Label();
      contentTypeLabel = new System.Windows.Forms.Label();
      downloadedLabel = new System.Windows.Forms.Label();
      addressGroupBox = new Cyotek.Windows.Forms.GroupBox();
      urlLabel = new System.Windows.Forms.Label();
      documentGroupBox = new Cyotek.Windows.Forms.GroupBox();
      lastModifiedLabel = new System.Windows.Forms.Label();
      titleLabel = new System.Windows.Forms.Label();
      descriptionLabel = new System.Windows.Forms.Label();
      responseGroupBox.SuspendLayout();
      addressGroupBox.SuspendLayout();
      documentGroupBox.SuspendLayout();
      this.groupBoxOpenLocal.SuspendLayout();
      this._tabControl.SuspendLayout();
      this._tabProperties.SuspendLayout();
      this._tabInfo.SuspendLayout();
      this._tabResponseHeaders.SuspendLayout();
      this._headersContextMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // localFileNameLabel
      // 
      localFileNameLabel.AutoSize = true;
      localFileNameLabel.Location = new System.Drawing.Point(11, 24);
      localFileNameLabel.Name = "localFileNameLabel";
      localFileNameLabel.Size = new System.Drawing.Size(52, 13);
      localFileNameLabel.TabIndex = 0;
      localFileNameLabel.Text = "File name:";
      // 
      // responseGroupBox
      // 
      responseGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      responseGroupBox.Controls.Add(this._durationTextBox);
      responseGroupBox.Controls.Add(durationLabel);
      responseGroupBox.Controls.Add(this._exceptionLinkLabel);
      responseGroupBox.Controls.Add(this._sizeTextBox);
      responseGroupBox.Controls.Add(sizeLabel);
      responseGroupBox.Controls.Add(skippedLabel);
      responseGroupBox.Controls.Add(this._skippedReasonTextBox);
      responseGroupBox.Controls.Add(this._errorTextBox);
      responseGroupBox.Controls.Add(errorLabel);
      responseGroupBox.Controls.Add(this._statusTextBox);
      responseGroupBox.Controls.Add(statusLabel);
      responseGroupBox.Controls.Add(this._downloadedTextBox);
      responseGroupBox.Controls.Add(contentTypeLabel);
      responseGroupBox.Controls.Add(this._contentTypeTextBox);
      responseGroupBox.Controls.Add(downloadedLabel);
      responseGroupBox.Location = new System.Drawing.Point(12, 155);
      responseGroupBox.Name = "responseGroupBox";
      responseGroupBox.Size = new System.Drawing.Size(448, 195);
      responseGroupBox.TabIndex = 2;
      responseGroupBox.TabStop = false;
      responseGroupBox.Text = "Response";
      // 
      // _durationTextBox
      // 
      this._durationTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._durationTextBox.Location = new System.Drawing.Point(331, 77);
      this._durationTextBox.Name = "_durationTextBox";
      this._durationTextBox.ReadOnly = true;
      this._durationTextBox.Size = new System.Drawing.Size(111, 20);
      this._durationTextBox.TabIndex = 7;
      // 
      // durationLabel
      // 
      durationLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      durationLabel.AutoSize = true;
      durationLabel.Location = new System.Drawing.Point(275, 80);
      durationLabel.Name = "durationLabel";
      durationLabel.Size = new System.Drawing.Size(50, 13);
      durationLabel.TabIndex = 6;
      durationLabel.Text = "Duration:";
      // 
      // _exceptionLinkLabel
      // 
      this._exceptionLinkLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._exceptionLinkLabel.Enabled = false;
      this._exceptionLinkLabel.Location = new System.Drawing.Point(399, 135);
      this._exceptionLinkLabel.Name = "_exceptionLinkLabel";
      this._exceptionLinkLabel.Size = new System.Drawing.Size(33, 14);
      this._exceptionLinkLabel.TabIndex = 12;
      this._exceptionLinkLabel.Text = "View";
      this._toolTip.SetToolTip(this._exceptionLinkLabel, "View exception details");
      this._exceptionLinkLabel.Click += new System.EventHandler(this._exceptionLinkLabel_Click);
      // 
      // _sizeTextBox
      // 
      this._sizeTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._sizeTextBox.Location = new System.Drawing.Point(110, 49);
      this._sizeTextBox.Name = "_sizeTextBox";
      this._sizeTextBox.ReadOnly = true;
      this._sizeTextBox.Size = new System.Drawing.Size(332, 20);
      this._sizeTextBox.TabIndex = 3;
      // 
      // sizeLabel
      // 
      sizeLabel.AutoSize = true;
      sizeLabel.Location = new System.Drawing.Point(11, 52);
      sizeLabel.Name = "sizeLabel";
      sizeLabel.Size = new System.Drawing.Size(30, 13);
      sizeLabel.TabIndex = 2;
      sizeLabel.Text = "Size:";
      // 
      // skippedLabel
      // 
      skippedLabel.AutoSize = true;
      skippedLabel.Location = new System.Drawing.Point(11, 164);
      skippedLabel.Name = "skippedLabel";
      skippedLabel.Size = new System.Drawing.Size(57, 13);
      skippedLabel.TabIndex = 13;
      skippedLabel.Text = "Skipped:";
      // 
      // _skippedReasonTextBox
      // 
      this._skippedReasonTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._skippedReasonTextBox.Location = new System.Drawing.Point(110, 161);
      this._skippedReasonTextBox.Name = "_skippedReasonTextBox";
      this._skippedReasonTextBox.ReadOnly = true;
      this._skippedReasonTextBox.Size = new System.Drawing.Size(332, 20);
      this._skippedReasonTextBox.TabIndex = 14;
      // 
      // _errorTextBox
      // 
      this._errorTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._errorTextBox.Location = new System.Drawing.Point(110, 133);
      this._errorTextBox.Name = "_errorTextBox";
      this._errorTextBox.ReadOnly = true;
      this._errorTextBox.Size = new System.Drawing.Size(283, 20);
      this._errorTextBox.TabIndex = 11;
      // 
      // errorLabel
      // 
      errorLabel.AutoSize = true;
      errorLabel.Location = new System.Drawing.Point(11, 136);
      errorLabel.Name = "errorLabel";
      errorLabel.Size = new System.Drawing.Size(56, 13);
      errorLabel.TabIndex = 10;
      errorLabel.Text = "Error:";
      // 
      // _statusTextBox
      // 
      this._statusTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._statusTextBox.Location = new System.Drawing.Point(110, 105);
      this._statusTextBox.Name = "_statusTextBox";
      this._statusTextBox.ReadOnly = true;
      this._statusTextBox.Size = new System.Drawing.Size(332, 20);
      this._statusTextBox.TabIndex = 9;
      // 
      // statusLabel
      // 
      statusLabel.AutoSize = true;
      statusLabel.Location = new System.Drawing.Point(11, 108);
      statusLabel.Name = "statusLabel";
      statusLabel.Size = new System.Drawing.Size(91, 13);
      statusLabel.TabIndex = 8;
      statusLabel.Text = "HTTP Status:";
      // 
      // _downloadedTextBox
      // 
      this._downloadedTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._downloadedTextBox.Location = new System.Drawing.Point(110, 77);
      this._downloadedTextBox.Name = "_downloadedTextBox";
      this._downloadedTextBox.ReadOnly = true;
      this._downloadedTextBox.Size = new System.Drawing.Size(159, 20);
      this._downloadedTextBox.TabIndex = 5;
      // 
      // contentTypeLabel
      // 
      contentTypeLabel.AutoSize = true;
      contentTypeLabel.Location = new System.Drawing.Point(11, 24);
      contentTypeLabel.Name = "contentTypeLabel";
      contentTypeLabel.Size = new System.Drawing.Size(74, 13);
      contentTypeLabel.TabIndex = 0;
      contentTypeLabel.Text = "Content Type:";
      // 
      // _contentTypeTextBox
      // 
      this._contentTypeTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._contentTypeTextBox.Location = new System.Drawing.Point(110, 21);
      this._contentTypeTextBox.Name = "_contentTypeTextBox";
      this._contentTypeTextBox.ReadOnly = true;
      this._contentTypeTextBox.Size = new System.Drawing.Size(332, 20);
      this._contentTypeTextBox.TabIndex = 1;
      // 
      // downloadedLabel
      // 
      downloadedLabel.AutoSize = true;
      downloadedLabel.Location = new System.Drawing.Point(11, 80);
      downloadedLabel.Name = "downloadedLabel";
      downloadedLabel.Size = new System.Drawing.Size(93, 13);
      downloadedLabel.TabIndex = 4;
      downloadedLabel.Text = "Last Downloaded:";
      // 
      // addressGroupBox
      // 
      addressGroupBox.Controls.Add(this._redirectOpenLinkButton);
      addressGroupBox.Controls.Add(this._redirectTextBox);
      addressGroupBox.Controls.Add(this._redirectLabel);
      addressGroupBox.Controls.Add(this._openLinkButton);
      addressGroupBox.Controls.Add(this._urlTextBox);
      addressGroupBox.Controls.Add(urlLabel);
      addressGroupBox.Location = new System.Drawing.Point(12, 12);
      addressGroupBox.Name = "addressGroupBox";
      addressGroupBox.Size = new System.Drawing.Size(448, 78);
      addressGroupBox.TabIndex = 0;
      addressGroupBox.TabStop = false;
      addressGroupBox.Text = "Address";
      // 
      // _redirectOpenLinkButton
      // 
      this._redirectOpenLinkButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._redirectOpenLinkButton.Enabled = false;
      this._redirectOpenLinkButton.Image = Cyotek.Web.Crawler.Ui.Properties.Resources.ResourceBitmap24;
      this._redirectOpenLinkButton.Location = new System.Drawing.Point(416, 43);
      this._redirectOpenLinkButton.Name = "_redirectOpenLinkButton";
      this._redirectOpenLinkButton.Size = new System.Drawing.Size(26, 26);
      this._redirectOpenLinkButton.TabIndex = 8;
      this._toolTip.SetToolTip(this._redirectOpenLinkButton, "Open link");
      this._redirectOpenLinkButton.UseVisualStyleBackColor = true;
      this._redirectOpenLinkButton.Click += new System.EventHandler(this._redirectOpenLinkButton_Click);
      // 
      // _redirectTextBox
      // 
      this._redirectTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._redirectTextBox.Enabled = false;
      this._redirectTextBox.Location = new System.Drawing.Point(110, 47);
      this._redirectTextBox.Name = "_redirectTextBox";
      this._redirectTextBox.ReadOnly = true;
      this._redirectTextBox.Size = new System.Drawing.Size(300, 20);
      this._redirectTextBox.TabIndex = 7;
      // 
      // _redirectLabel
      // 
      this._redirectLabel.AutoSize = true;
      this._redirectLabel.Enabled = false;
      this._redirectLabel.Location = new System.Drawing.Point(11, 50);
      this._redirectLabel.Name = "_redirectLabel";
      this._redirectLabel.Size = new System.Drawing.Size(67, 13);
      this._redirectLabel.TabIndex = 6;
      this._redirectLabel.Text = "Redirects to:";
      // 
      // _openLinkButton
      // 
      this._openLinkButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._openLinkButton.Image = Cyotek.Web.Crawler.Ui.Properties.Resources.ResourceBitmap14;
      this._openLinkButton.Location = new System.Drawing.Point(416, 17);
      this._openLinkButton.Name = "_openLinkButton";
      this._openLinkButton.Size = new System.Drawing.Size(26, 26);
      this._openLinkButton.TabIndex = 2;
      this._toolTip.SetToolTip(this._openLinkButton, "Open link");
      this._openLinkButton.UseVisualStyleBackColor = true;
      this._openLinkButton.Click += new System.EventHandler(this._openLinkButton_Click);
      // 
      // _urlTextBox
      // 
      this._urlTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._urlTextBox.Location = new System.Drawing.Point(110, 21);
      this._urlTextBox.Name = "_urlTextBox";
      this._urlTextBox.ReadOnly = true;
      this._urlTextBox.Size = new System.Drawing.Size(300, 20);
      this._urlTextBox.TabIndex = 1;
      // 
      // urlLabel
      // 
      urlLabel.AutoSize = true;
      urlLabel.Location = new System.Drawing.Point(11, 24);
      urlLabel.Name = "urlLabel";
      urlLabel.Size = new System.Drawing.Size(32, 13);
      urlLabel.TabIndex = 0;
      urlLabel.Text = "URL:";
      // 
      // documentGroupBox
      // 
      documentGroupBox.Controls.Add(this._lastModifiedTextBox);
      documentGroupBox.Controls.Add(lastModifiedLabel);
      documentGroupBox.Controls.Add(this._descriptionTextBox);
      documentGroupBox.Controls.Add(titleLabel);
      documentGroupBox.Controls.Add(this._documentTitleTextBox);
      documentGroupBox.Controls.Add(descriptionLabel);
      documentGroupBox.Location = new System.Drawing.Point(12, 12);
      documentGroupBox.Name = "documentGroupBox";
      documentGroupBox.Size = new System.Drawing.Size(448, 174);
      documentGroupBox.TabIndex = 4;
      documentGroupBox.TabStop = false;
      documentGroupBox.Text = "Document";
      // 
      // _lastModifiedTextBox
      // 
      this._lastModifiedTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._lastModifiedTextBox.Location = new System.Drawing.Point(86, 140);
      this._lastModifiedTextBox.Name = "_lastModifiedTextBox";
      this._lastModifiedTextBox.ReadOnly = true;
      this._lastModifiedTextBox.Size = new System.Drawing.Size(356, 20);
      this._lastModifiedTextBox.TabIndex = 5;
      // 
      // lastModifiedLabel
      // 
      lastModifiedLabel.AutoSize = true;
      lastModifiedLabel.Location = new System.Drawing.Point(8, 143);
      lastModifiedLabel.Name = "lastModifiedLabel";
      lastModifiedLabel.Size = new System.Drawing.Size(72, 13);
      lastModifiedLabel.TabIndex = 4;
      lastModifiedLabel.Text = "Last Modified:";
      // 
      // _descriptionTextBox
      // 
      this._descriptionTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._descriptionTextBox.Location = new System.Drawing.Point(86, 49);
      this._descriptionTextBox.Multiline = true;
      this._descriptionTextBox.Name = "_descriptionTextBox";
      this._descriptionTextBox.ReadOnly = true;
      this._descriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this._descriptionTextBox.Size = new System.Drawing.Size(356, 85);
      this._descriptionTextBox.TabIndex = 3;
      // 
      // titleLabel
      // 
      titleLabel.AutoSize = true;
      titleLabel.Location = new System.Drawing.Point(8, 24);
      titleLabel.Name = "titleLabel";
      titleLabel.Size = new System.Drawing.Size(30, 13);
      titleLabel.TabIndex = 0;
      titleLabel.Text = "Title:";
      // 
      // _documentTitleTextBox
      // 
      this._documentTitleTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._documentTitleTextBox.Location = new System.Drawing.Point(86, 21);
      this._documentTitleTextBox.Name = "_documentTitleTextBox";
      this._documentTitleTextBox.ReadOnly = true;
      this._documentTitleTextBox.Size = new System.Drawing.Size(356, 20);
      this._documentTitleTextBox.TabIndex = 1;
      // 
      // descriptionLabel
      // 
      descriptionLabel.AutoSize = true;
      descriptionLabel.Location = new System.Drawing.Point(8, 52);
      descriptionLabel.Name = "descriptionLabel";
      descriptionLabel.Size = new System.Drawing.Size(63, 13);
      descriptionLabel.TabIndex = 2;
      descriptionLabel.Text = "Description:";
      // 
      // _closeButton
      // 
      this._closeButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this._closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._closeButton.Location = new System.Drawing.Point(417, 469);
      this._closeButton.Name = "_closeButton";
      this._closeButton.Size = new System.Drawing.Size(75, 23);
      this._closeButton.TabIndex = 2;
      this._closeButton.Text = "Close";
      this._closeButton.UseCompatibleTextRendering = true;
      this._closeButton.UseVisualStyleBackColor = true;
      this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
      // 
      // _editSourceButton
      // 
      this._editSourceButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._editSourceButton.Image = Cyotek.Web.Crawler.Ui.Properties.Resources.ResourceBitmap08;
      this._editSourceButton.Location = new System.Drawing.Point(416, 17);
      this._editSourceButton.Name = "_editSourceButton";
      this._editSourceButton.Size = new System.Drawing.Size(26, 26);
      this._editSourceButton.TabIndex = 4;
      this._toolTip.SetToolTip(this._editSourceButton, "Edit source");
      this._editSourceButton.UseVisualStyleBackColor = true;
      this._editSourceButton.Click += new System.EventHandler(this._editSourceToolButton_Click);
      // 
      // _openLocalFolderButton
      // 
      this._openLocalFolderButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._openLocalFolderButton.Image = Cyotek.Web.Crawler.Ui.Properties.Resources.ResourceBitmap21;
      this._openLocalFolderButton.Location = new System.Drawing.Point(387, 17);
      this._openLocalFolderButton.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
      this._openLocalFolderButton.Name = "_openLocalFolderButton";
      this._openLocalFolderButton.Size = new System.Drawing.Size(26, 26);
      this._openLocalFolderButton.TabIndex = 3;
      this._toolTip.SetToolTip(this._openLocalFolderButton, "Open containing folder");
      this._openLocalFolderButton.UseVisualStyleBackColor = true;
      this._openLocalFolderButton.Click += new System.EventHandler(this._toolStripButton2_Click);
      // 
      // _openLocalFileButton
      // 
      this._openLocalFileButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this._openLocalFileButton.Image = Cyotek.Web.Crawler.Ui.Properties.Resources.ResourceBitmap14;
      this._openLocalFileButton.Location = new System.Drawing.Point(358, 17);
      this._openLocalFileButton.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
      this._openLocalFileButton.Name = "_openLocalFileButton";
      this._openLocalFileButton.Size = new System.Drawing.Size(26, 26);
      this._openLocalFileButton.TabIndex = 2;
      this._toolTip.SetToolTip(this._openLocalFileButton, "Open file");
      this._openLocalFileButton.UseVisualStyleBackColor = true;
      this._openLocalFileButton.Click += new System.EventHandler(this._toolStripButton1_Click);
      // 
      // groupBoxOpenLocal
      // 
      this.groupBoxOpenLocal.Controls.Add(this._editSourceButton);
      this.groupBoxOpenLocal.Controls.Add(this._openLocalFolderButton);
      this.groupBoxOpenLocal.Controls.Add(this._openLocalFileButton);
      this.groupBoxOpenLocal.Controls.Add(this._localFileNameTextBox);
      this.groupBoxOpenLocal.Controls.Add(localFileNameLabel);
      this.groupBoxOpenLocal.Location = new System.Drawing.Point(12, 96);
      this.groupBoxOpenLocal.Name = "groupBoxOpenLocal";
      this.groupBoxOpenLocal.Size = new System.Drawing.Size(448, 53);
      this.groupBoxOpenLocal.TabIndex = 1;
      this.groupBoxOpenLocal.TabStop = false;
      this.groupBoxOpenLocal.Text = "Local File";
      // 
      // _localFileNameTextBox
      // 
      this._localFileNameTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._localFileNameTextBox.Location = new System.Drawing.Point(110, 21);
      this._localFileNameTextBox.Name = "_localFileNameTextBox";
      this._localFileNameTextBox.ReadOnly = true;
      this._localFileNameTextBox.Size = new System.Drawing.Size(242, 20);
      this._localFileNameTextBox.TabIndex = 1;
      // 
      // _tabControl
      // 
      this._tabControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._tabControl.Controls.Add(this._tabProperties);
      this._tabControl.Controls.Add(this._tabInfo);
      this._tabControl.Controls.Add(this._tabResponseHeaders);
      this._tabControl.Controls.Add(this._tabIncomingLinks);
      this._tabControl.Controls.Add(this._tabOutgoingLinks);
      this._tabControl.Location = new System.Drawing.Point(12, 12);
      this._tabControl.Name = "_tabControl";
      this._tabControl.SelectedIndex = 0;
      this._tabControl.Size = new System.Drawing.Size(480, 451);
      this._tabControl.TabIndex = 0;
      this._tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this._tabControl_Selected);
      // 
      // _tabProperties
      // 
      this._tabProperties.Controls.Add(addressGroupBox);
      this._tabProperties.Controls.Add(this.groupBoxOpenLocal);
      this._tabProperties.Controls.Add(responseGroupBox);
      this._tabProperties.Location = new System.Drawing.Point(4, 22);
      this._tabProperties.Name = "_tabProperties";
      this._tabProperties.Padding = new System.Windows.Forms.Padding(9);
      this._tabProperties.Size = new System.Drawing.Size(472, 425);
      this._tabProperties.TabIndex = 0;
      this._tabProperties.Text = "Properties";
      this._tabProperties.UseVisualStyleBackColor = true;
      // 
      // _tabInfo
      // 
      this._tabInfo.Controls.Add(documentGroupBox);
      this._tabInfo.Location = new System.Drawing.Point(4, 22);
      this._tabInfo.Name = "_tabInfo";
      this._tabInfo.Padding = new System.Windows.Forms.Padding(9);
      this._tabInfo.Size = new System.Drawing.Size(472, 425);
      this._tabInfo.TabIndex = 2;
      this._tabInfo.Text = "Document";
      this._tabInfo.UseVisualStyleBackColor = true;
      // 
      // _tabResponseHeaders
      // 
      this._tabResponseHeaders.Controls.Add(this._responseHeaders);
      this._tabResponseHeaders.Location = new System.Drawing.Point(4, 22);
      this._tabResponseHeaders.Name = "_tabResponseHeaders";
      this._tabResponseHeaders.Padding = new System.Windows.Forms.Padding(9);
      this._tabResponseHeaders.Size = new System.Drawing.Size(472, 425);
      this._tabResponseHeaders.TabIndex = 1;
      this._tabResponseHeaders.Text = "Headers";
      this._tabResponseHeaders.UseVisualStyleBackColor = true;
      // 
      // _responseHeaders
      // 
      this._responseHeaders.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._nameColumnHeader,
            this._valueColumnHeader});
      this._responseHeaders.ContextMenuStrip = this._headersContextMenuStrip;
      this._responseHeaders.Dock = System.Windows.Forms.DockStyle.Fill;
      this._responseHeaders.FullRowSelect = true;
      responseHeadersGroup.Header = "Response Headers";
      responseHeadersGroup.Name = "responseHeadersGroup";
      requestHeadersGroup.Header = "Request Headers";
      requestHeadersGroup.Name = "requestHeadersGroup";
      this._responseHeaders.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            responseHeadersGroup,
            requestHeadersGroup});
      this._responseHeaders.HideSelection = false;
      this._responseHeaders.Location = new System.Drawing.Point(9, 9);
      this._responseHeaders.Name = "_responseHeaders";
      this._responseHeaders.ShowFilterBar = true;
      this._responseHeaders.Size = new System.Drawing.Size(454, 407);
      this._responseHeaders.TabIndex = 1;
      this._responseHeaders.UseCompatibleStateImageBehavior = false;
      this._responseHeaders.View = System.Windows.Forms.View.Details;
      this._responseHeaders.RequestReload += new System.EventHandler(this._responseHeaders_RequestReload);
      this._responseHeaders.ItemActivate += new System.EventHandler(this._responseHeaders_ItemActivate);
      // 
      // _nameColumnHeader
      // 
      this._nameColumnHeader.Text = "Name";
      this._nameColumnHeader.Width = 120;
      // 
      // _valueColumnHeader
      // 
      this._valueColumnHeader.Text = "Value";
      this._valueColumnHeader.Width = 240;
      // 
      // _headersContextMenuStrip
      // 
      this._headersContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._copyMenuItem,
            this._menuSeparator,
            this._exportMenuItem});
      this._headersContextMenuStrip.Name = "_headersContextMenuStrip";
      this._headersContextMenuStrip.Size = new System.Drawing.Size(118, 54);
      // 
      // _copyMenuItem
      // 
      this._copyMenuItem.Image = Cyotek.Web.Crawler.Ui.Properties.Resources.ResourceBitmap05;
      this._copyMenuItem.Name = "_copyMenuItem";
      this._copyMenuItem.Size = new System.Drawing.Size(117, 22);
      this._copyMenuItem.Text = "&Copy";
      this._copyMenuItem.Click += new System.EventHandler(this._copySelectionToolButton_Click);
      // 
      // _menuSeparator
      // 
      this._menuSeparator.Name = "_menuSeparator";
      this._menuSeparator.Size = new System.Drawing.Size(114, 6);
      // 
      // _exportMenuItem
      // 
      this._exportMenuItem.Image = Cyotek.Web.Crawler.Ui.Properties.Resources.ResourceBitmap10;
      this._exportMenuItem.Name = "_exportMenuItem";
      this._exportMenuItem.Size = new System.Drawing.Size(117, 22);
      this._exportMenuItem.Text = "&Export...";
      this._exportMenuItem.Click += new System.EventHandler(this._exportButton_Click);
      // 
      // _tabIncomingLinks
      // 
      this._tabIncomingLinks.Location = new System.Drawing.Point(4, 22);
      this._tabIncomingLinks.Name = "_tabIncomingLinks";
      this._tabIncomingLinks.Padding = new System.Windows.Forms.Padding(9);
      this._tabIncomingLinks.Size = new System.Drawing.Size(472, 425);
      this._tabIncomingLinks.TabIndex = 3;
      this._tabIncomingLinks.Text = "Incoming Links";
      this._tabIncomingLinks.UseVisualStyleBackColor = true;
      // 
      // _tabOutgoingLinks
      // 
      this._tabOutgoingLinks.Location = new System.Drawing.Point(4, 22);
      this._tabOutgoingLinks.Name = "_tabOutgoingLinks";
      this._tabOutgoingLinks.Padding = new System.Windows.Forms.Padding(9);
      this._tabOutgoingLinks.Size = new System.Drawing.Size(472, 425);
      this._tabOutgoingLinks.TabIndex = 4;
      this._tabOutgoingLinks.Text = "Outgoing Links";
      this._tabOutgoingLinks.UseVisualStyleBackColor = true;
      // 
      // _okButton
      // 
      this._okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this._okButton.Location = new System.Drawing.Point(336, 469);
      this._okButton.Name = "_okButton";
      this._okButton.Size = new System.Drawing.Size(75, 23);
      this._okButton.TabIndex = 1;
      this._okButton.Text = "OK";
      this._okButton.UseVisualStyleBackColor = true;
      this._okButton.Click += new System.EventHandler(this._propertiesCloseButton_Click);
      // 
      // LinkInfoPropertiesDialog
      // 
      this.AcceptButton = this._okButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._closeButton;
      this.ClientSize = new System.Drawing.Size(504, 504);
      this.Controls.Add(this._okButton);
      this.Controls.Add(this._tabControl);
      this.Controls.Add(this._closeButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
      this.Name = "LinkInfoPropertiesDialog";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.Text = "{0} Properties";
      responseGroupBox.ResumeLayout(false);
      responseGroupBox.PerformLayout();
      addressGroupBox.ResumeLayout(false);
      addressGroupBox.PerformLayout();
      documentGroupBox.ResumeLayout(false);
      documentGroupBox.PerformLayout();
      this.groupBoxOpenLocal.ResumeLayout(false);
      this.groupBoxOpenLocal.PerformLayout();
      this._tabControl.ResumeLayout(false);
      this._tabProperties.ResumeLayout(false);
      this._tabInfo.ResumeLayout(false);
      this._tabResponseHeaders.ResumeLayout(false);
      this._headersContextMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private Cyotek.Windows.Forms.LinkLabel _exceptionLinkLabel;
    private System.Windows.Forms.TextBox _durationTextBox;
    private System.Windows.Forms.Label _redirectLabel;
    private System.Windows.Forms.Button _closeButton;
    private System.Windows.Forms.TextBox _contentTypeTextBox;
    private System.Windows.Forms.ToolStripMenuItem _copyMenuItem;
    private System.Windows.Forms.TextBox _descriptionTextBox;
    private System.Windows.Forms.Button _editSourceButton;
    private System.Windows.Forms.TextBox _errorTextBox;
    private System.Windows.Forms.TextBox _skippedReasonTextBox;
    private System.Windows.Forms.ToolStripMenuItem _exportMenuItem;
    private System.Windows.Forms.TextBox _localFileNameTextBox;
    private Cyotek.Windows.Forms.ListView _responseHeaders;
    private System.Windows.Forms.TabPage _tabResponseHeaders;
    private System.Windows.Forms.TabPage _tabIncomingLinks;
    private System.Windows.Forms.ContextMenuStrip _headersContextMenuStrip;
    private System.Windows.Forms.TextBox _downloadedTextBox;
    private System.Windows.Forms.TextBox _lastModifiedTextBox;
    private Cyotek.Windows.Forms.GroupBox groupBoxOpenLocal;
    private System.Windows.Forms.TabPage _tabInfo;
    private System.Windows.Forms.ColumnHeader _nameColumnHeader;
    private System.Windows.Forms.Button _okButton;
    private System.Windows.Forms.Button _openLocalFileButton;
    private System.Windows.Forms.Button _openLocalFolderButton;
    private System.Windows.Forms.TabPage _tabOutgoingLinks;
    private System.Windows.Forms.TabPage _tabProperties;
    private System.Windows.Forms.Button _redirectOpenLinkButton;
    private System.Windows.Forms.TextBox _redirectTextBox;
    private System.Windows.Forms.TextBox _sizeTextBox;
    private System.Windows.Forms.TextBox _statusTextBox;
    private System.Windows.Forms.TabControl _tabControl;
    private System.Windows.Forms.TextBox _documentTitleTextBox;
    private System.Windows.Forms.ToolStripSeparator _menuSeparator;
    private System.Windows.Forms.ToolTip _toolTip;
    private System.Windows.Forms.Button _openLinkButton;
    private System.Windows.Forms.TextBox _urlTextBox;
    private System.Windows.Forms.ColumnHeader _valueColumnHeader;
  }
}
