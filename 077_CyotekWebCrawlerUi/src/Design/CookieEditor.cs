/*
 * Settings page for a project's cookies, its input and output cookie jar file paths, and the
 * discard-session-cookies flag. ReadSettings hands the project to the embedded cookie collection
 * editor and copies the three plain values into the controls. WriteSettings sends them back the
 * other way, with the nested editor written first. An edit in any control, including the nested
 * editor's PropertyChanged event, calls MarkChanged.
 */
namespace Cyotek.Web.Crawler.Ui.Design
{
  using Resources = Cyotek.Web.Crawler.Ui.Properties.Resources;

  public class CookieEditor : BaseSettingsEditor
  {
    #region Fields

    private System.ComponentModel.IContainer components;
    private CookiesCollectionEditor _cookies;
    private System.Windows.Forms.Label _encodingLabel;
    private System.Windows.Forms.Label _inputFileLabel;
    private System.Windows.Forms.TextBox _inputFileTextBox;
    private System.Windows.Forms.Button _inputFileBrowseButton;
    private System.Windows.Forms.CheckBox _discardSessionCookiesCheckBox;
    private Cyotek.Windows.Forms.LinkLabel _helpLinkLabel;
    private System.Windows.Forms.Label _outputFileLabel;
    private System.Windows.Forms.TextBox _outputFileTextBox;
    private System.Windows.Forms.Button _outputFileBrowserButton;

    #endregion

    #region Constructors

    public CookieEditor()
    {
      this.InitializeComponent();

      // Binding is turned off here, and on _cookies in the designer, so values move only through
      // the ReadSettings and WriteSettings overrides below.
      this.AutoBind = false;

      this._cookies.HelpText = Resources.Help_Cookies;
      this._cookies.HelpTopic = HelpTopics.Configuration_Cookies;
    }

    #endregion

    #region Methods

    public override void ReadSettings()
    {
      WebCrawlerProject project;

      this.IsUpdating = true;

      project = this.Settings;

      // The nested editor needs its settings object before its own ReadSettings runs.
      // WriteSettings reuses this assignment, so ReadSettings must be called before WriteSettings.
      this._cookies.SettingsObject = project;

      this._cookies.ReadSettings();

      this._inputFileTextBox.Text = project.CookieJarInputFileName;
      this._outputFileTextBox.Text = project.CookieJarOutputFileName;
      this._discardSessionCookiesCheckBox.Checked = project.DiscardSessionCookies;

      // base.ReadSettings runs last, once every control holds the project's values.
      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      WebCrawlerProject project = this.Settings;

      this._cookies.WriteSettings();

      project.CookieJarInputFileName = this._inputFileTextBox.Text;
      project.CookieJarOutputFileName = this._outputFileTextBox.Text;
      project.DiscardSessionCookies = this._discardSessionCookiesCheckBox.Checked;

      base.WriteSettings();
    }

    private void ControlValueChanging(object sender, System.EventArgs e)
    {
      this.MarkChanged();
    }

    private void FileBrowseButtonClicked(object sender, System.EventArgs e)
    {
      string path;

      path = Windows.Forms.FileDialogHelpers.GetOpenFileName(this._inputFileTextBox.Text, Resources.FileDialog_RequestJarFilter,
        Resources.FileDialog_RequestJarTitle, Resources.FileDialog_JarExtension);

      // A null or empty result, as when no file is chosen, keeps the current path. A new path
      // raises TextChanged, which marks the page changed.
      if (!string.IsNullOrEmpty(path))
      {
        this._inputFileTextBox.Text = path;
      }
    }

    private void FileValueChanged(object sender, System.EventArgs e)
    {
      this.MarkChanged();
    }

    private void HelpLinkClick(object sender, System.EventArgs e)
    {
      HelpSystem.ShowTopic(this, HelpTopics.Configuration_Cookies);
    }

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
      this._cookies = new Cyotek.Web.Crawler.Ui.Design.CookiesCollectionEditor();
      this._encodingLabel = new System.Windows.Forms.Label();
      this._inputFileLabel = new System.Windows.Forms.Label();
      this._inputFileTextBox = new System.Windows.Forms.TextBox();
      this._inputFileBrowseButton = new System.Windows.Forms.Button();
      this._discardSessionCookiesCheckBox = new System.Windows.Forms.CheckBox();
      this._helpLinkLabel = new Cyotek.Windows.Forms.LinkLabel();
      this._outputFileLabel = new System.Windows.Forms.Label();
      this._outputFileTextBox = new System.Windows.Forms.TextBox();
      this._outputFileBrowserButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // _cookies
      // 
      this._cookies.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
      this._cookies.AutoBind = false;
      this._cookies.AutoScroll = false;
      this._cookies.Location = new System.Drawing.Point(0, 16);
      this._cookies.Name = "_cookies";
      this._cookies.ShowCheckBoxes = false;
      this._cookies.Size = new System.Drawing.Size(582, 307);
      this._cookies.TabIndex = 1;
      this._cookies.PropertyChanged += new System.EventHandler(this.ControlValueChanging);
      // 
      // _encodingLabel
      // 
      this._encodingLabel.AutoSize = true;
      this._encodingLabel.Location = new System.Drawing.Point(-3, 0);
      this._encodingLabel.Name = "_encodingLabel";
      this._encodingLabel.Size = new System.Drawing.Size(102, 13);
      this._encodingLabel.TabIndex = 0;
      this._encodingLabel.Text = "Cookie Collection";
      // 
      // _inputFileLabel
      // 
      this._inputFileLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this._inputFileLabel.AutoSize = true;
      this._inputFileLabel.Location = new System.Drawing.Point(-3, 335);
      this._inputFileLabel.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
      this._inputFileLabel.Name = "_inputFileLabel";
      this._inputFileLabel.Size = new System.Drawing.Size(103, 13);
      this._inputFileLabel.TabIndex = 2;
      this._inputFileLabel.Text = "Input cookie jar:";
      // 
      // _inputFileTextBox
      // 
      this._inputFileTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
      this._inputFileTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this._inputFileTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
      this._inputFileTextBox.Location = new System.Drawing.Point(0, 351);
      this._inputFileTextBox.Name = "_inputFileTextBox";
      this._inputFileTextBox.Size = new System.Drawing.Size(501, 20);
      this._inputFileTextBox.TabIndex = 3;
      this._inputFileTextBox.TextChanged += new System.EventHandler(this.ControlValueChanging);
      // 
      // _inputFileBrowseButton
      // 
      this._inputFileBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._inputFileBrowseButton.Location = new System.Drawing.Point(507, 349);
      this._inputFileBrowseButton.Name = "_inputFileBrowseButton";
      this._inputFileBrowseButton.Size = new System.Drawing.Size(75, 23);
      this._inputFileBrowseButton.TabIndex = 4;
      this._inputFileBrowseButton.Text = "&Browse...";
      this._inputFileBrowseButton.UseVisualStyleBackColor = true;
      this._inputFileBrowseButton.Click += new System.EventHandler(this.FileBrowseButtonClicked);
      // 
      // _discardSessionCookiesCheckBox
      // 
      this._discardSessionCookiesCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
      this._discardSessionCookiesCheckBox.AutoSize = true;
      this._discardSessionCookiesCheckBox.Location = new System.Drawing.Point(0, 377);
      this._discardSessionCookiesCheckBox.Name = "_discardSessionCookiesCheckBox";
      this._discardSessionCookiesCheckBox.Size = new System.Drawing.Size(140, 17);
      this._discardSessionCookiesCheckBox.TabIndex = 5;
      this._discardSessionCookiesCheckBox.Text = "&Discard Session Cookies";
      this._discardSessionCookiesCheckBox.UseVisualStyleBackColor = true;
      this._discardSessionCookiesCheckBox.CheckedChanged += new System.EventHandler(this.ControlValueChanging);
      // 
      // _helpLinkLabel
      // 
      this._helpLinkLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this._helpLinkLabel.Location = new System.Drawing.Point(0, 457);
      this._helpLinkLabel.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
      this._helpLinkLabel.Name = "_helpLinkLabel";
      this._helpLinkLabel.Size = new System.Drawing.Size(124, 14);
      this._helpLinkLabel.TabIndex = 6;
      this._helpLinkLabel.Text = "Learn about cookies";
      this._helpLinkLabel.Click += new System.EventHandler(this.HelpLinkClick);
      // 
      // _outputFileLabel
      // 
      this._outputFileLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this._outputFileLabel.AutoSize = true;
      this._outputFileLabel.Location = new System.Drawing.Point(-3, 406);
      this._outputFileLabel.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
      this._outputFileLabel.Name = "_outputFileLabel";
      this._outputFileLabel.Size = new System.Drawing.Size(92, 13);
      this._outputFileLabel.TabIndex = 7;
      this._outputFileLabel.Text = "Output cookie jar:";
      // 
      // _outputFileTextBox
      // 
      this._outputFileTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
      this._outputFileTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this._outputFileTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
      this._outputFileTextBox.Location = new System.Drawing.Point(0, 422);
      this._outputFileTextBox.Name = "_outputFileTextBox";
      this._outputFileTextBox.Size = new System.Drawing.Size(501, 20);
      this._outputFileTextBox.TabIndex = 8;
      this._outputFileTextBox.TextChanged += new System.EventHandler(this.FileValueChanged);
      // 
      // _outputFileBrowserButton
      // 
      this._outputFileBrowserButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._outputFileBrowserButton.Location = new System.Drawing.Point(507, 420);
      this._outputFileBrowserButton.Name = "_outputFileBrowserButton";
      this._outputFileBrowserButton.Size = new System.Drawing.Size(75, 23);
      this._outputFileBrowserButton.TabIndex = 9;
      this._outputFileBrowserButton.Text = "B&rowse...";
      this._outputFileBrowserButton.UseVisualStyleBackColor = true;
      // 
      // SettingsEditor_Cookies
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = false;
      this.Controls.Add(this._outputFileBrowserButton);
      this.Controls.Add(this._outputFileTextBox);
      this.Controls.Add(this._outputFileLabel);
      this.Controls.Add(this._helpLinkLabel);
      this.Controls.Add(this._discardSessionCookiesCheckBox);
      this.Controls.Add(this._inputFileBrowseButton);
      this.Controls.Add(this._inputFileTextBox);
      this.Controls.Add(this._inputFileLabel);
      this.Controls.Add(this._cookies);
      this.Controls.Add(this._encodingLabel);
      this.Name = "SettingsEditor_Cookies";
      this.Size = new System.Drawing.Size(582, 471);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
