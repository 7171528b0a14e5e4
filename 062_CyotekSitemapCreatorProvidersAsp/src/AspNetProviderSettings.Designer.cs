namespace Cyotek.SitemapCreator.Providers.AspNet
{
  partial class AspNetProviderSettings
  {
    #region Fields

    private System.Windows.Forms.Button _browseButton;

    private System.ComponentModel.IContainer _components;

    private System.Windows.Forms.Label _fileLabel;

    private System.Windows.Forms.TextBox _filePath;

    private Cyotek.Windows.Forms.GroupBox _siteMapGroupBox;

    private System.Windows.Forms.SaveFileDialog _sourceDialog;

    #endregion Fields

    #region Methods

    /// <inheritdoc />
    public override void ReadSettings()
    {
      this.IsUpdating = true;

      base.ReadSettings();

      ProviderSettings settings;

      settings = this.Settings.Providers[typeof(AspNetSitemap)];
      _filePath.Text = settings.Values["FilePath"];

      return;
    }

    /// <inheritdoc />
    public override void WriteSettings()
    {
      ProviderSettings settings;

      settings = this.Settings.Providers[typeof(AspNetSitemap)];

      settings.Values["FilePath"] = _filePath.Text;

      base.WriteSettings();

      return;
    }
    protected override void Dispose(bool disposing)
    {
      if (disposing && _components != null)
        _components.Dispose();

      base.Dispose(disposing);
    }

    private void _browseButton_Click(object sender, System.EventArgs e)
    {
      bool hasPath;

      hasPath = !string.IsNullOrEmpty(_filePath.Text);

      if (hasPath)
      {
        _sourceDialog.InitialDirectory = System.IO.Path.GetDirectoryName(_filePath.Text);
        _sourceDialog.FileName = _filePath.Text;
      }

      if (_sourceDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
        _filePath.Text = _sourceDialog.FileName;

      return;
    }

    private void _filePath_TextChanged(object sender, System.EventArgs e)
    {
      this.MarkChanged();
    }

    private void InitializeComponent()
    {
      _fileLabel = new System.Windows.Forms.Label();
      _filePath = new System.Windows.Forms.TextBox();
      _browseButton = new System.Windows.Forms.Button();
      _sourceDialog = new System.Windows.Forms.SaveFileDialog();
      _siteMapGroupBox = new Cyotek.Windows.Forms.GroupBox();
      _siteMapGroupBox.SuspendLayout();
      SuspendLayout();
      // 
      // _fileLabel
      // 
      _fileLabel.AutoSize = true;
      _fileLabel.Location = new System.Drawing.Point(41, 16);
      _fileLabel.Name = "_fileLabel";
      _fileLabel.Size = new System.Drawing.Size(84, 13);
      _fileLabel.TabIndex = 0;
      _fileLabel.Text = "Site map &file:";
      // 
      // _filePath
      // 
      _filePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
      _filePath.Location = new System.Drawing.Point(41, 32);
      _filePath.Name = "_filePath";
      _filePath.Size = new System.Drawing.Size(203, 20);
      _filePath.TabIndex = 1;
      _filePath.TextChanged += _filePath_TextChanged;
      // 
      // _browseButton
      // 
      _browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
      _browseButton.Location = new System.Drawing.Point(250, 30);
      _browseButton.Name = "_browseButton";
      _browseButton.Size = new System.Drawing.Size(75, 23);
      _browseButton.TabIndex = 2;
      _browseButton.Text = "&Browse...";
      _browseButton.UseVisualStyleBackColor = true;
      _browseButton.Click += _browseButton_Click;
      // 
      // _sourceDialog
      // 
      _sourceDialog.DefaultExt = "config";
      _sourceDialog.Filter = "Web Configuration Files|*.config|Site Map Files|*.sitemap";
      _sourceDialog.Title = "ASP.NET Settings File";
      // 
      // _siteMapGroupBox
      // 
      _siteMapGroupBox.Controls.Add(_fileLabel);
      _siteMapGroupBox.Controls.Add(_browseButton);
      _siteMapGroupBox.Controls.Add(this._filePath);
      _siteMapGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
      _siteMapGroupBox.Image = Cyotek.SitemapCreator.Providers.AspNet.Properties.Resources.IconBitmap;
      _siteMapGroupBox.Location = new System.Drawing.Point(0, 0);
      _siteMapGroupBox.Name = "_siteMapGroupBox";
      _siteMapGroupBox.Size = new System.Drawing.Size(331, 100);
      _siteMapGroupBox.TabIndex = 0;
      _siteMapGroupBox.TabStop = false;
      _siteMapGroupBox.Text = "Site Map File";
      // 
      // AspNetProviderSettings
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      Controls.Add(_siteMapGroupBox);
      Name = "AspNetProviderSettings";
      Size = new System.Drawing.Size(331, 150);
      _siteMapGroupBox.ResumeLayout(false);
      _siteMapGroupBox.PerformLayout();
      ResumeLayout(false);
    }
    #endregion Methods
  }
}
