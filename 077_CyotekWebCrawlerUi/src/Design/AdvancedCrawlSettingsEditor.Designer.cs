using System;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using ComboBox = System.Windows.Forms.ComboBox;
using TextBox = System.Windows.Forms.TextBox;
using FeatureSupport = Cyotek.Web.Crawler.WebCrawlerFeatureSupport;

namespace Cyotek.Web.Crawler.Ui.Design
{
  public class AdvancedCrawlSettingsEditor : BaseSettingsEditor
  {
    #region Instance Fields

    private CheckBox alwaysRequestLatestVersionCheckBox;

    private System.ComponentModel.IContainer components = null;

    private CheckBox crawlAboveRootCheckBox;

    private Cyotek.Windows.Forms.GroupBox flowGroupBox;

    private Cyotek.Windows.Forms.GroupBox headersGroupBox;

    private System.Windows.Forms.Label headersLabel;

    private CheckBox incSourceCheckBox;

    private CheckBox keepAliveCheckBox;

    private Line line1;

    private Line line3;

    private ComboBox originReportComboBox;

    private System.Windows.Forms.Label originReportLabel;

    private TextBox otherHeadersTextBox;

    private CheckBox useHeaderCheckingCheckBox;

    private WrapLabel wrapLabel1;

    #endregion

    public AdvancedCrawlSettingsEditor()
    {
      this.InitializeComponent();
    }

    #region Public Methods

    public override void ReadSettings()
    {
      WebCrawlerProject settings;
      OriginReportOption originReport;

      settings = this.Settings;

      originReport = settings.OriginReport;
      this.useHeaderCheckingCheckBox.Checked = settings.UseHeaderChecking;
      this.crawlAboveRootCheckBox.Checked = settings.CrawlAboveRoot;
      this.otherHeadersTextBox.Text = string.Join(global::EmbeddedStringTable.LookupString(30590), settings.CancelationStatusCodes.Select(x => x.ToString()).ToArray());
      this.keepAliveCheckBox.Checked = settings.KeepAlive;

      if ((settings.FeatureSupport & FeatureSupport.RequestCaching) != 0)
      {
        this.alwaysRequestLatestVersionCheckBox.Checked = settings.AlwaysRequestLatestVersion;
      }
      else
      {
        this.alwaysRequestLatestVersionCheckBox.Enabled = false;
      }

      this.originReportComboBox.SelectedIndex = (int)originReport & ~(int)OriginReportOption.IncludeSource;
      this.incSourceCheckBox.Checked = ((int)originReport & (int)OriginReportOption.IncludeSource) != 0;

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      WebCrawlerProject settings;
      OriginReportOption originReport;

      settings = this.Settings;
      originReport = (OriginReportOption)this.originReportComboBox.SelectedIndex;
      if (this.incSourceCheckBox.Checked)
      {
        originReport |= OriginReportOption.IncludeSource;
      }

      settings.UseHeaderChecking = this.useHeaderCheckingCheckBox.Checked;
      settings.CancelationStatusCodes.Clear();

      foreach (string otherHeader in this.otherHeadersTextBox.Text.Split(new[] { global::EmbeddedStringTable.LookupString(30585) }, StringSplitOptions.RemoveEmptyEntries))
      {
        int code;

        if (int.TryParse(otherHeader.Trim(), out code))
        {
          settings.CancelationStatusCodes.Add(code);
        }
      }

      settings.OriginReport = originReport;
      settings.KeepAlive = this.keepAliveCheckBox.Checked;
      settings.CrawlAboveRoot = this.crawlAboveRootCheckBox.Checked;

      if ((settings.FeatureSupport & FeatureSupport.RequestCaching) != 0)
      {
        settings.AlwaysRequestLatestVersion = this.alwaysRequestLatestVersionCheckBox.Checked;
      }

      base.WriteSettings();
    }

    #endregion

    #region Protected Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Private Methods

    private void InitializeComponent()
    {
      this.headersGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this.incSourceCheckBox = new CheckBox();
      this.keepAliveCheckBox = new CheckBox();
      this.originReportComboBox = new ComboBox();
      this.line3 = new Line();
      this.originReportLabel = new System.Windows.Forms.Label();
      this.line1 = new Line();
      this.alwaysRequestLatestVersionCheckBox = new CheckBox();
      this.crawlAboveRootCheckBox = new CheckBox();
      this.useHeaderCheckingCheckBox = new CheckBox();
      this.flowGroupBox = new Cyotek.Windows.Forms.GroupBox();
      this.otherHeadersTextBox = new TextBox();
      this.headersLabel = new System.Windows.Forms.Label();
      this.wrapLabel1 = new WrapLabel();
      this.headersGroupBox.SuspendLayout();
      this.flowGroupBox.SuspendLayout();
      this.SuspendLayout();
      //
      // headersGroupBox
      //
      this.headersGroupBox.Controls.Add(this.incSourceCheckBox);
      this.headersGroupBox.Controls.Add(this.keepAliveCheckBox);
      this.headersGroupBox.Controls.Add(this.originReportComboBox);
      this.headersGroupBox.Controls.Add(this.line3);
      this.headersGroupBox.Controls.Add(this.originReportLabel);
      this.headersGroupBox.Controls.Add(this.line1);
      this.headersGroupBox.Controls.Add(this.alwaysRequestLatestVersionCheckBox);
      this.headersGroupBox.Controls.Add(this.crawlAboveRootCheckBox);
      this.headersGroupBox.Controls.Add(this.useHeaderCheckingCheckBox);
      this.headersGroupBox.Dock = DockStyle.Top;
      this.headersGroupBox.Location = new System.Drawing.Point(0, 0);
      this.headersGroupBox.Name = global::EmbeddedStringTable.LookupString(30587);
      this.headersGroupBox.Size = new System.Drawing.Size(487, 193);
      this.headersGroupBox.TabIndex = 0;
      this.headersGroupBox.TabStop = false;
      this.headersGroupBox.Text = global::EmbeddedStringTable.LookupString(28886);
      // 
      // incSourceCheckBox
      // 
      this.incSourceCheckBox.AutoSize = true;
      this.incSourceCheckBox.Location = new System.Drawing.Point(8, 167);
      this.incSourceCheckBox.Name = global::EmbeddedStringTable.LookupString(28947);
      this.incSourceCheckBox.Size = new System.Drawing.Size(125, 17);
      this.incSourceCheckBox.TabIndex = 7;
      this.incSourceCheckBox.Text = global::EmbeddedStringTable.LookupString(28976);
      this.incSourceCheckBox.UseVisualStyleBackColor = true;
      //
      // keepAliveCheckBox
      //
      this.keepAliveCheckBox.AutoSize = true;
      this.keepAliveCheckBox.Location = new System.Drawing.Point(11, 96);
      this.keepAliveCheckBox.Name = global::EmbeddedStringTable.LookupString(29048);
      this.keepAliveCheckBox.Size = new System.Drawing.Size(152, 17);
      this.keepAliveCheckBox.TabIndex = 4;
      this.keepAliveCheckBox.Text = global::EmbeddedStringTable.LookupString(29377);
      this.keepAliveCheckBox.UseVisualStyleBackColor = true;
      // 
      // originReportComboBox
      // 
      this.originReportComboBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      this.originReportComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      this.originReportComboBox.FormattingEnabled = true;
      this.originReportComboBox.Items.AddRange(new object[] {
        global::EmbeddedStringTable.LookupString(29647),
        global::EmbeddedStringTable.LookupString(29636),
        global::EmbeddedStringTable.LookupString(29670)});
      this.originReportComboBox.Location = new System.Drawing.Point(8, 140);
      this.originReportComboBox.Name = global::EmbeddedStringTable.LookupString(29460);
      this.originReportComboBox.Size = new System.Drawing.Size(242, 21);
      this.originReportComboBox.TabIndex = 6;
      // 
      // line3
      // 
      this.line3.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      this.line3.Location = new System.Drawing.Point(8, 119);
      this.line3.Name = global::EmbeddedStringTable.LookupString(27806);
      this.line3.Size = new System.Drawing.Size(473, 2);
      this.line3.Text = global::EmbeddedStringTable.LookupString(27806);
      // 
      // originReportLabel
      // 
      this.originReportLabel.AutoSize = true;
      this.originReportLabel.Location = new System.Drawing.Point(5, 124);
      this.originReportLabel.Name = global::EmbeddedStringTable.LookupString(26409);
      this.originReportLabel.Size = new System.Drawing.Size(67, 13);
      this.originReportLabel.TabIndex = 5;
      this.originReportLabel.Text = global::EmbeddedStringTable.LookupString(26427);
      // 
      // line1
      // 
      this.line1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      this.line1.Location = new System.Drawing.Point(11, 65);
      this.line1.Name = global::EmbeddedStringTable.LookupString(26443);
      this.line1.Size = new System.Drawing.Size(470, 2);
      this.line1.Text = global::EmbeddedStringTable.LookupString(26443);
      // 
      // alwaysRequestLatestVersionCheckBox
      // 
      this.alwaysRequestLatestVersionCheckBox.AutoSize = true;
      this.alwaysRequestLatestVersionCheckBox.Location = new System.Drawing.Point(11, 42);
      this.alwaysRequestLatestVersionCheckBox.Name = global::EmbeddedStringTable.LookupString(26433);
      this.alwaysRequestLatestVersionCheckBox.Size = new System.Drawing.Size(173, 17);
      this.alwaysRequestLatestVersionCheckBox.TabIndex = 1;
      this.alwaysRequestLatestVersionCheckBox.Text = global::EmbeddedStringTable.LookupString(26470);
      this.alwaysRequestLatestVersionCheckBox.UseVisualStyleBackColor = true;
      //
      // crawlAboveRootCheckBox
      //
      this.crawlAboveRootCheckBox.AutoSize = true;
      this.crawlAboveRootCheckBox.Location = new System.Drawing.Point(11, 73);
      this.crawlAboveRootCheckBox.Name = global::EmbeddedStringTable.LookupString(24710);
      this.crawlAboveRootCheckBox.Size = new System.Drawing.Size(225, 17);
      this.crawlAboveRootCheckBox.TabIndex = 2;
      this.crawlAboveRootCheckBox.Text = global::EmbeddedStringTable.LookupString(24749);
      this.crawlAboveRootCheckBox.UseVisualStyleBackColor = false;
      // 
      // useHeaderCheckingCheckBox
      // 
      this.useHeaderCheckingCheckBox.AutoSize = true;
      this.useHeaderCheckingCheckBox.Location = new System.Drawing.Point(11, 19);
      this.useHeaderCheckingCheckBox.Name = global::EmbeddedStringTable.LookupString(24773);
      this.useHeaderCheckingCheckBox.Size = new System.Drawing.Size(204, 17);
      this.useHeaderCheckingCheckBox.TabIndex = 0;
      this.useHeaderCheckingCheckBox.Text = global::EmbeddedStringTable.LookupString(24815);
      this.useHeaderCheckingCheckBox.UseVisualStyleBackColor = true;
      // 
      // flowGroupBox
      //
      this.flowGroupBox.Controls.Add(this.otherHeadersTextBox);
      this.flowGroupBox.Controls.Add(this.headersLabel);
      this.flowGroupBox.Controls.Add(this.wrapLabel1);
      this.flowGroupBox.Dock = DockStyle.Top;
      this.flowGroupBox.Location = new System.Drawing.Point(0, 193);
      this.flowGroupBox.Name = global::EmbeddedStringTable.LookupString(24586);
      this.flowGroupBox.Size = new System.Drawing.Size(487, 97);
      this.flowGroupBox.TabIndex = 1;
      this.flowGroupBox.TabStop = false;
      this.flowGroupBox.Text = global::EmbeddedStringTable.LookupString(24604);
      // 
      // otherHeadersTextBox
      //
      this.otherHeadersTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      this.otherHeadersTextBox.Location = new System.Drawing.Point(11, 64);
      this.otherHeadersTextBox.Name = global::EmbeddedStringTable.LookupString(24612);
      this.otherHeadersTextBox.Size = new System.Drawing.Size(470, 20);
      this.otherHeadersTextBox.TabIndex = 2;
      //
      // headersLabel
      //
      this.headersLabel.AutoSize = true;
      this.headersLabel.Location = new System.Drawing.Point(8, 48);
      this.headersLabel.Margin = new Padding(3, 6, 3, 0);
      this.headersLabel.Name = global::EmbeddedStringTable.LookupString(24631);
      this.headersLabel.Size = new System.Drawing.Size(72, 13);
      this.headersLabel.TabIndex = 1;
      this.headersLabel.Text = global::EmbeddedStringTable.LookupString(24654);
      // 
      // wrapLabel1
      // 
      this.wrapLabel1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      this.wrapLabel1.Location = new System.Drawing.Point(11, 16);
      this.wrapLabel1.Name = global::EmbeddedStringTable.LookupString(24669);
      this.wrapLabel1.Size = new System.Drawing.Size(470, 26);
      this.wrapLabel1.TabIndex = 0;
      this.wrapLabel1.Text = global::EmbeddedStringTable.LookupString(24656);
      // 
      // AdvancedCrawlSettingsEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.flowGroupBox);
      this.Controls.Add(this.headersGroupBox);
      this.Name = global::EmbeddedStringTable.LookupString(25066);
      this.Size = new System.Drawing.Size(487, 371);
      this.headersGroupBox.ResumeLayout(false);
      this.headersGroupBox.PerformLayout();
      this.flowGroupBox.ResumeLayout(false);
      this.flowGroupBox.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
