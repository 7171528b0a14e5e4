/*
 * Settings page for how content types govern a crawl. One of three radio buttons picks the
 * project's InclusionMode, and two filter text boxes hold the included and excluded content types.
 * ReadSettings loads both lists and checks the button that matches the mode. WriteSettings stores
 * the checked mode and has each text box parse its text into filters before the base class runs.
 * Each "Edit list" link opens a MIME type picker built from the project's LinkMap and seeded with
 * that text box's lines.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using GroupBox = Cyotek.Windows.Forms.GroupBox;
using LinkLabel = Cyotek.Windows.Forms.LinkLabel;
using RadioButton = System.Windows.Forms.RadioButton;
using TextBox = System.Windows.Forms.TextBox;

namespace Cyotek.Web.Crawler.Ui.Design
{
  public class InclusionExclusionSettingsEditor : BaseSettingsEditor
  {
    private IContainer components;

    private RadioButton _excludeRadioButton;

    private RadioButton _includeRadioButton;

    private FilterCollectionTextBox _mimeTypeExcludesTextBox;

    private Panel _excludePanel;

    private GroupBox _excludeGroupBox;

    private GroupBox _includeGroupBox;

    private FilterCollectionTextBox _mimeTypeIncludesTextBox;

    private Panel _includePanel;

    private Label _includeLabel;

    private Label _excludeLabel;

    private RadioButton _acceptRadioButton;

    private LinkLabel _excludeEditLinkLabel;

    private LinkLabel _includeEditLinkLabel;

    private SimpleLabel _infoLabel;

    public InclusionExclusionSettingsEditor()
    {
      InitializeComponent();

      // At run time both panels share one group box, and at most one is visible, because Accept
      // and Include cannot both be checked. Filling the box lets each panel use the whole area
      // instead of its designer position.
      _includePanel.Dock = DockStyle.Fill;
      _excludePanel.Dock = DockStyle.Fill;
    }

    public override void ReadSettings()
    {
      WebCrawlerProject settings;

      this.IsUpdating = true;

      settings = this.Settings;

      _mimeTypeIncludesTextBox.Filters = settings.IncludedContentTypes;
      _mimeTypeExcludesTextBox.Filters = settings.ExcludedContentTypes;
      // Each of the three modes checks exactly one button, and a mode outside them leaves all
      // three unchecked.
      _excludeRadioButton.Checked = settings.InclusionMode == InclusionMode.Exclude;
      _acceptRadioButton.Checked = settings.InclusionMode == InclusionMode.Accept;
      _includeRadioButton.Checked = settings.InclusionMode == InclusionMode.Include;

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      WebCrawlerProject settings;

      settings = this.Settings;

      // If no button is checked, InclusionMode keeps its previous value.
      if (_excludeRadioButton.Checked)
      {
        settings.InclusionMode = InclusionMode.Exclude;
      }
      else if (_acceptRadioButton.Checked)
      {
        settings.InclusionMode = InclusionMode.Accept;
      }
      else if (_includeRadioButton.Checked)
      {
        settings.InclusionMode = InclusionMode.Include;
      }

      _mimeTypeIncludesTextBox.UpdateFiltersFromText();
      _mimeTypeExcludesTextBox.UpdateFiltersFromText();

      base.WriteSettings();
    }

    private void RadioButton_CheckedChanged(object sender, EventArgs e)
    {
      // All three buttons share this handler, so it reads every state instead of the sender.
      // Accept shows the included list, Include shows the excluded list, and Exclude hides both.
      _includePanel.Visible = _acceptRadioButton.Checked;
      _excludePanel.Visible = _includeRadioButton.Checked;
    }

    private void IncludeEditLinkLabel_Click(object sender, EventArgs e)
    {
      this.EditType(_mimeTypeIncludesTextBox);
    }

    private void ExcludeEditLinkLabel_Click(object sender, EventArgs e)
    {
      this.EditType(_mimeTypeExcludesTextBox);
    }


    /// <summary>
    /// Only the text changes here; filters are rebuilt from it when WriteSettings calls
    /// UpdateFiltersFromText. When Run returns false the lines stay as they were, and the dialog is
    /// disposed either way.
    /// </summary>
    private void EditType(TextBox textBox)
    {
      using (SelectMimeTypesDialog dialog = new SelectMimeTypesDialog(this.Settings.LinkMap, textBox.Lines))
      {
        if (dialog.Run())
        {
          textBox.Lines = dialog.SaveItems();
        }
      }
    }

    #region IDisposable Support
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion IDisposable Support


    private void InitializeComponent()
    {
      this._excludeRadioButton = new RadioButton();
      this._acceptRadioButton = new RadioButton();
      this._mimeTypeIncludesTextBox = new FilterCollectionTextBox();
      this._includeRadioButton = new RadioButton();
      this._mimeTypeExcludesTextBox = new FilterCollectionTextBox();
      this._includeEditLinkLabel = new LinkLabel();
      this._excludeEditLinkLabel = new LinkLabel();
      this._includePanel = new Panel();
      this._includeLabel = new Label();
      this._excludePanel = new Panel();
      this._excludeLabel = new Label();
      this._excludeGroupBox = new GroupBox();
      this._includeGroupBox = new GroupBox();
      this._infoLabel = new SimpleLabel();
      this._includePanel.SuspendLayout();
      this._excludePanel.SuspendLayout();
      this._excludeGroupBox.SuspendLayout();
      this._includeGroupBox.SuspendLayout();
      this.SuspendLayout();
      //
      // _excludeRadioButton
      //
      this._excludeRadioButton.AutoSize = true;
      this._excludeRadioButton.Location = new Point(11, 19);
      this._excludeRadioButton.Name = "_excludeRadioButton";
      this._excludeRadioButton.Size = new Size(73, 17);
      this._excludeRadioButton.TabIndex = 0;
      this._excludeRadioButton.TabStop = true;
      this._excludeRadioButton.Text = "Exc&lude";
      this._excludeRadioButton.UseVisualStyleBackColor = true;
      this._excludeRadioButton.CheckedChanged += this.RadioButton_CheckedChanged;
      //
      // _acceptRadioButton
      //
      this._acceptRadioButton.AutoSize = true;
      this._acceptRadioButton.Location = new Point(11, 42);
      this._acceptRadioButton.Name = "_acceptRadioButton";
      this._acceptRadioButton.Size = new Size(296, 17);
      this._acceptRadioButton.TabIndex = 1;
      this._acceptRadioButton.TabStop = true;
      this._acceptRadioButton.Text = "&Accept only the following (this will also include parent paths)";
      this._acceptRadioButton.UseVisualStyleBackColor = true;
      this._acceptRadioButton.CheckedChanged += this.RadioButton_CheckedChanged;
      //
      // _mimeTypeIncludesTextBox
      //
      this._mimeTypeIncludesTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._mimeTypeIncludesTextBox.CueText = null;
      this._mimeTypeIncludesTextBox.Location = new Point(0, 16);
      this._mimeTypeIncludesTextBox.Name = "_mimeTypeIncludesTextBox";
      this._mimeTypeIncludesTextBox.Size = new Size(200, 64);
      this._mimeTypeIncludesTextBox.TabIndex = 1;
      //
      // _includeRadioButton
      //
      this._includeRadioButton.AutoSize = true;
      this._includeRadioButton.Location = new Point(11, 65);
      this._includeRadioButton.Name = "_includeRadioButton";
      this._includeRadioButton.Size = new Size(315, 17);
      this._includeRadioButton.TabIndex = 2;
      this._includeRadioButton.TabStop = true;
      this._includeRadioButton.Text = "Include other &content types, only those listed below are exceptions";
      this._includeRadioButton.UseVisualStyleBackColor = true;
      this._includeRadioButton.CheckedChanged += this.RadioButton_CheckedChanged;
      //
      // _mimeTypeExcludesTextBox
      //
      this._mimeTypeExcludesTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._mimeTypeExcludesTextBox.CueText = null;
      this._mimeTypeExcludesTextBox.Location = new Point(0, 16);
      this._mimeTypeExcludesTextBox.Name = "_mimeTypeExcludesTextBox";
      this._mimeTypeExcludesTextBox.Size = new Size(147, 64);
      this._mimeTypeExcludesTextBox.TabIndex = 1;
      //
      // _includeEditLinkLabel
      //
      this._includeEditLinkLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._includeEditLinkLabel.Location = new Point(130, 86);
      this._includeEditLinkLabel.Name = "_includeEditLinkLabel";
      this._includeEditLinkLabel.Size = new Size(63, 14);
      this._includeEditLinkLabel.TabIndex = 2;
      this._includeEditLinkLabel.Text = "Edit list...";
      this._includeEditLinkLabel.Click += this.IncludeEditLinkLabel_Click;
      //
      // _excludeEditLinkLabel
      //
      this._excludeEditLinkLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._excludeEditLinkLabel.Location = new Point(77, 86);
      this._excludeEditLinkLabel.Name = "_excludeEditLinkLabel";
      this._excludeEditLinkLabel.Size = new Size(63, 14);
      this._excludeEditLinkLabel.TabIndex = 2;
      this._excludeEditLinkLabel.Text = "Edit list...";
      this._excludeEditLinkLabel.Click += this.ExcludeEditLinkLabel_Click;
      //
      // _includePanel
      //
      this._includePanel.Controls.Add(this._includeEditLinkLabel);
      this._includePanel.Controls.Add(this._includeLabel);
      this._includePanel.Controls.Add(this._mimeTypeIncludesTextBox);
      this._includePanel.Location = new Point(6, 19);
      this._includePanel.Name = "_includePanel";
      this._includePanel.Size = new Size(200, 100);
      this._includePanel.TabIndex = 0;
      this._includePanel.Visible = false;
      //
      // _includeLabel
      //
      this._includeLabel.AutoSize = true;
      this._includeLabel.Location = new Point(-3, 0);
      this._includeLabel.Name = "_includeLabel";
      this._includeLabel.Size = new Size(88, 13);
      this._includeLabel.TabIndex = 0;
      this._includeLabel.Text = "Included Content";
      //
      // _excludePanel
      //
      this._excludePanel.Controls.Add(this._excludeEditLinkLabel);
      this._excludePanel.Controls.Add(this._excludeLabel);
      this._excludePanel.Controls.Add(this._mimeTypeExcludesTextBox);
      this._excludePanel.Location = new Point(214, 19);
      this._excludePanel.Name = "_excludePanel";
      this._excludePanel.Size = new Size(147, 100);
      this._excludePanel.TabIndex = 1;
      this._excludePanel.Visible = false;
      //
      // _excludeLabel
      //
      this._excludeLabel.AutoSize = true;
      this._excludeLabel.Location = new Point(-3, 0);
      this._excludeLabel.Name = "_excludeLabel";
      this._excludeLabel.Size = new Size(91, 13);
      this._excludeLabel.TabIndex = 0;
      this._excludeLabel.Text = "Excluded Content";
      //
      // _excludeGroupBox
      //
      this._excludeGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._excludeGroupBox.Controls.Add(this._includePanel);
      this._excludeGroupBox.Controls.Add(this._excludePanel);
      this._excludeGroupBox.Location = new Point(11, 88);
      this._excludeGroupBox.Name = "_excludeGroupBox";
      this._excludeGroupBox.Size = new Size(435, 197);
      this._excludeGroupBox.TabIndex = 3;
      this._excludeGroupBox.TabStop = false;
      //
      // _includeGroupBox
      //
      this._includeGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._includeGroupBox.Controls.Add(this._excludeRadioButton);
      this._includeGroupBox.Controls.Add(this._excludeGroupBox);
      this._includeGroupBox.Controls.Add(this._includeRadioButton);
      this._includeGroupBox.Controls.Add(this._acceptRadioButton);
      this._includeGroupBox.Location = new Point(0, 33);
      this._includeGroupBox.Name = "_includeGroupBox";
      this._includeGroupBox.Size = new Size(452, 291);
      this._includeGroupBox.TabIndex = 0;
      this._includeGroupBox.TabStop = false;
      this._includeGroupBox.Text = "Inclusion Mode";
      //
      // _infoLabel
      //
      this._infoLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this._infoLabel.BackColor = SystemColors.Info;
      this._infoLabel.BorderStyle = BorderStyle.FixedSingle;
      this._infoLabel.FitToWidth = true;
      this._infoLabel.ForeColor = SystemColors.InfoText;
      this._infoLabel.Icon = StockIcon.Information16;
      this._infoLabel.Location = new Point(0, 0);
      this._infoLabel.Name = "_infoLabel";
      this._infoLabel.Padding = new Padding(6);
      this._infoLabel.Size = new Size(452, 30);
      this._infoLabel.TabIndex = 4;
      this._infoLabel.Text = "Specify the content types to control whether a file is included, excluded, or downloaded without processing.";
      this._infoLabel.WordWrap = true;
      //
      // InclusionExclusionSettingsEditor
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.AutoScroll = false;
      this.Controls.Add(this._infoLabel);
      this.Controls.Add(this._includeGroupBox);
      this.Name = "InclusionExclusionSettingsEditor";
      this.Size = new Size(452, 327);
      this._includePanel.ResumeLayout(false);
      this._includePanel.PerformLayout();
      this._excludePanel.ResumeLayout(false);
      this._excludePanel.PerformLayout();
      this._excludeGroupBox.ResumeLayout(false);
      this._includeGroupBox.ResumeLayout(false);
      this._includeGroupBox.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
