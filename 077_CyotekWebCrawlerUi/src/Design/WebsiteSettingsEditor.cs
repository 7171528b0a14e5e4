/*
 * Settings page for a project's start URI, crawl mode, scan depth, maximum distance and data-URI
 * extraction. ReadSettings copies project values into the controls, and WriteSettings copies them
 * back. Initialize reads FeatureSupport to decide whether the extraction check box is enabled and
 * whether its value is saved. OnLayout stacks the check box, its description and the help link
 * below the crawl mode editor, then fits the group box around them.
 */
using System;
using System.Windows.Forms;
using Cyotek.Net.Http;
using Cyotek.Windows.Forms;
using ComboBox = Cyotek.Windows.Forms.ComboBox;
using FeatureSupport = Cyotek.Web.Crawler.WebCrawlerFeatureSupport;

namespace Cyotek.Web.Crawler.Ui.Design;

public class WebsiteSettingsEditor : BaseSettingsEditor
{
  #region Fields

  private bool _supportsExtractData;

  private ComboBoxMru _comboBoxMruUri;

  private System.ComponentModel.IContainer _components;

  private ComboBox _uriTextBox;

  private CheckBox _checkBoxExtractData;

  private CrawlModeEditor _crawlModeEditorCrawlMode;

  private WrapLabel _labelDescriptionCheckBoxExtractData;

  private HelpLinkLabel _helpLinkLabelProjectCrawlMode;

  private Cyotek.Windows.Forms.GroupBox _groupBoxCrawlMode;

  #endregion

  #region Constructors

  public WebsiteSettingsEditor()
  {
    _InitializeComponent();
  }

  #endregion

  #region Methods

  public override void ReadSettings()
  {
    WebCrawlerProject settings;

    // IsUpdating is raised before any control is filled, and base.ReadSettings runs only after
    // every control holds the project's value.
    this.IsUpdating = true;

    settings = this.Settings;

    // The URI history combo is attached only when a default settings store exists.
    if (SettingsKey.DefaultSettings != null)
    {
      _comboBoxMruUri = new ComboBoxMru("UriHistory", _uriTextBox);
    }

    _uriTextBox.Text = settings.Uri;
    _checkBoxExtractData.Checked = settings.ExtractDataUris;
    _crawlModeEditorCrawlMode.CrawlMode = settings.CrawlMode;
    _crawlModeEditorCrawlMode.ScanDepth = settings.ScanDepth;
    _crawlModeEditorCrawlMode.MaximumDistance = settings.MaximumDistance;

    base.ReadSettings();
  }

  public override void WriteSettings()
  {
    WebCrawlerProject settings;

    settings = this.Settings;

    settings.Uri = UriHelpers.AddPrefix(_uriTextBox.Text);
    settings.CrawlMode = _crawlModeEditorCrawlMode.CrawlMode;
    settings.ScanDepth = _crawlModeEditorCrawlMode.ScanDepth;
    settings.MaximumDistance = _crawlModeEditorCrawlMode.MaximumDistance;

    // When data extraction is unsupported, the project's existing ExtractDataUris value is left as
    // it was.
    if (_supportsExtractData)
    {
      settings.ExtractDataUris = _checkBoxExtractData.Checked;
    }

    base.WriteSettings();
  }

  protected override void Initialize()
  {
    base.Initialize();

    // Settings must be assigned before this runs. Until then _supportsExtractData stays false.
    _supportsExtractData = (this.Settings.FeatureSupport & FeatureSupport.DataExtraction) != 0;

    _checkBoxExtractData.Enabled = _supportsExtractData;
  }

  protected override void OnLayout(LayoutEventArgs e)
  {
    base.OnLayout(e);

    // Layout can run before the controls are built or after they are disposed, so positioning
    // waits for a live group box.
    if (_groupBoxCrawlMode != null && !_groupBoxCrawlMode.IsDisposed)
    {
      ControlLayoutExtensions.AlignTo(_checkBoxExtractData, _crawlModeEditorCrawlMode);
      ControlLayoutExtensions.AlignToWithMode(_labelDescriptionCheckBoxExtractData, _checkBoxExtractData, Step.Indented);
      ControlLayoutExtensions.AlignTo(_helpLinkLabelProjectCrawlMode, _labelDescriptionCheckBoxExtractData);
      // The group box ends at the help link, so its height follows the wrapped description above
      // it.
      _groupBoxCrawlMode.Height = _helpLinkLabelProjectCrawlMode.Bottom;
    }
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && _components != null)
    {
      _components.Dispose();
    }

    base.Dispose(disposing);
  }

  /// <summary>
  /// Layout stays suspended while the controls are created and placed, then resumes once each group
  /// is filled.
  /// </summary>
  private void _InitializeComponent()
  {
    System.Windows.Forms.Label labelDescriptionUri;
    Cyotek.Windows.Forms.GroupBox groupBoxProject;

    _uriTextBox = new ComboBox();
    _groupBoxCrawlMode = new Cyotek.Windows.Forms.GroupBox();
    _helpLinkLabelProjectCrawlMode = new HelpLinkLabel();
    _crawlModeEditorCrawlMode = new CrawlModeEditor();
    _labelDescriptionCheckBoxExtractData = new WrapLabel();
    _checkBoxExtractData = new CheckBox();
    groupBoxProject = new Cyotek.Windows.Forms.GroupBox();
    labelDescriptionUri = new System.Windows.Forms.Label();
    groupBoxProject.SuspendLayout();
    _groupBoxCrawlMode.SuspendLayout();
    this.SuspendLayout();
    //
    // groupBoxProject
    //
    groupBoxProject.Controls.Add(labelDescriptionUri);
    groupBoxProject.Controls.Add(_uriTextBox);
    groupBoxProject.Dock = DockStyle.Top;
    groupBoxProject.Location = new System.Drawing.Point(0, 0);
    groupBoxProject.Name = "_groupBoxProject";
    groupBoxProject.Size = new System.Drawing.Size(647, 62);
    groupBoxProject.TabIndex = 0;
    groupBoxProject.TabStop = false;
    groupBoxProject.Text = CrawlJobSettingsEditor.Resources.Design_WebsiteSettingsEditor_Group_Project;
    //
    // labelDescriptionUri
    //
    labelDescriptionUri.AutoSize = true;
    labelDescriptionUri.Location = new System.Drawing.Point(8, 16);
    labelDescriptionUri.Name = "_labelDescriptionUri";
    labelDescriptionUri.Size = new System.Drawing.Size(32, 13);
    labelDescriptionUri.TabIndex = 0;
    labelDescriptionUri.Text = CrawlJobSettingsEditor.Resources.Design_WebsiteSettingsEditor_Label_Uri;
    //
    // _uriTextBox
    //
    _uriTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                          | AnchorStyles.Right)));
    _uriTextBox.AutoCompleteMode = AutoCompleteMode.Suggest;
    _uriTextBox.AutoCompleteSource = AutoCompleteSource.AllUrl;
    _uriTextBox.Location = new System.Drawing.Point(11, 32);
    _uriTextBox.Name = "_uriTextBox";
    _uriTextBox.Size = new System.Drawing.Size(600, 21);
    _uriTextBox.TabIndex = 1;
    //
    // _groupBoxCrawlMode
    //
    _groupBoxCrawlMode.Controls.Add(_helpLinkLabelProjectCrawlMode);
    _groupBoxCrawlMode.Controls.Add(_crawlModeEditorCrawlMode);
    _groupBoxCrawlMode.Controls.Add(_labelDescriptionCheckBoxExtractData);
    _groupBoxCrawlMode.Controls.Add(_checkBoxExtractData);
    _groupBoxCrawlMode.Dock = DockStyle.Top;
    _groupBoxCrawlMode.Location = new System.Drawing.Point(0, 62);
    _groupBoxCrawlMode.Name = global::EmbeddedStringTable.LookupString(24479);
    _groupBoxCrawlMode.Size = new System.Drawing.Size(647, 404);
    _groupBoxCrawlMode.TabIndex = 1;
    _groupBoxCrawlMode.TabStop = false;
    _groupBoxCrawlMode.Text = global::EmbeddedStringTable.LookupString(24077);
    //
    // _helpLinkLabelProjectCrawlMode
    //
    _helpLinkLabelProjectCrawlMode.HelpTopic = global::EmbeddedStringTable.LookupString(24087);
    _helpLinkLabelProjectCrawlMode.Location = new System.Drawing.Point(11, 390);
    _helpLinkLabelProjectCrawlMode.Margin = new System.Windows.Forms.Padding(3, 16, 3, 0);
    _helpLinkLabelProjectCrawlMode.Name = "_helpLinkLabelProjectCrawlMode";
    _helpLinkLabelProjectCrawlMode.Size = new System.Drawing.Size(216, 14);
    _helpLinkLabelProjectCrawlMode.TabIndex = 3;
    _helpLinkLabelProjectCrawlMode.Text = CrawlJobSettingsEditor.Resources.Design_WebsiteSettingsEditor_Label_MoreInformation;
    //
    // _crawlModeEditorCrawlMode
    //
    _crawlModeEditorCrawlMode.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                                         | AnchorStyles.Right)));
    _crawlModeEditorCrawlMode.Location = new System.Drawing.Point(11, 19);
    _crawlModeEditorCrawlMode.MaximumDistance = null;
    _crawlModeEditorCrawlMode.Name = "_crawlModeEditorCrawlMode";
    _crawlModeEditorCrawlMode.ShowHelpLink = false;
    _crawlModeEditorCrawlMode.Size = new System.Drawing.Size(600, 328);
    _crawlModeEditorCrawlMode.TabIndex = 0;
    //
    // _labelDescriptionCheckBoxExtractData
    //
    _labelDescriptionCheckBoxExtractData.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                                                    | AnchorStyles.Right)));
    _labelDescriptionCheckBoxExtractData.ForeColor = System.Drawing.SystemColors.GrayText;
    _labelDescriptionCheckBoxExtractData.Location = new System.Drawing.Point(28, 367);
    _labelDescriptionCheckBoxExtractData.Margin = new System.Windows.Forms.Padding(0);
    _labelDescriptionCheckBoxExtractData.Name = "_labelDescriptionCheckBoxExtractData";
    _labelDescriptionCheckBoxExtractData.Size = new System.Drawing.Size(583, 13);
    _labelDescriptionCheckBoxExtractData.TabIndex = 2;
    _labelDescriptionCheckBoxExtractData.Text = global::EmbeddedStringTable.LookupString(24193);
    //
    // _checkBoxExtractData
    //
    _checkBoxExtractData.AutoSize = true;
    _checkBoxExtractData.Location = new System.Drawing.Point(11, 347);
    _checkBoxExtractData.Name = "_checkBoxExtractData";
    _checkBoxExtractData.Size = new System.Drawing.Size(115, 17);
    _checkBoxExtractData.TabIndex = 1;
    _checkBoxExtractData.Text = CrawlJobSettingsEditor.Resources.Design_WebsiteSettingsEditor_Label_ExtractData;
    _checkBoxExtractData.UseVisualStyleBackColor = true;
    //
    // WebsiteSettingsEditor
    //
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = AutoScaleMode.Font;
    this.Controls.Add(_groupBoxCrawlMode);
    this.Controls.Add(groupBoxProject);
    this.Name = "WebsiteSettingsEditor";
    this.Size = new System.Drawing.Size(647, 480);
    groupBoxProject.ResumeLayout(false);
    groupBoxProject.PerformLayout();
    _groupBoxCrawlMode.ResumeLayout(false);
    _groupBoxCrawlMode.PerformLayout();
    this.ResumeLayout(false);
  }

  #endregion
}
