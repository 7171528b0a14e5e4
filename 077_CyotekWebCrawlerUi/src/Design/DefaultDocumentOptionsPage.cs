/*
 * Options page that shows the project's default document names in a filter text box and can
 * display a list of common names. ReadSettings fills the text box from the project's
 * DefaultDocuments, and WriteSettings has the text box turn its current text back into filters.
 * Both methods call the base class last.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Web.Crawler.Ui.Properties;
using Cyotek.Windows.Forms;
using LinkLabel = Cyotek.Windows.Forms.LinkLabel;

namespace Cyotek.Web.Crawler.Ui.Design
{
  public class DefaultDocumentOptionsPage : BaseSettingsEditor
  {
    #region Fields

    private IContainer components;

    private Label _defaultDocumentsLabel;

    private FilterCollectionTextBox _defaultDocumentsTextBox;

    private Label _helpLabel;

    private LinkLabel _viewDefaultsLink;

    #endregion Fields

    #region Constructors

    public DefaultDocumentOptionsPage()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Methods

    public override void ReadSettings()
    {
      WebCrawlerProject settings;

      settings = this.Settings;

      // Set before the Filters assignment, so any handler reacting to that change runs while
      // IsUpdating is true.
      this.IsUpdating = true;

      _defaultDocumentsTextBox.Filters = settings.DefaultDocuments;

      base.ReadSettings();
    }

    public override void WriteSettings()
    {
      // This runs first so the base write sees filters that match the text as the user left it.
      _defaultDocumentsTextBox.UpdateFiltersFromText();

      base.WriteSettings();
    }

    private void ViewDefaultsLink_Click(object sender, EventArgs e)
    {
      string value;

      // Each common name goes on its own line, so two names "a" and "b" become "a", a newline,
      // then "b", and the dialog lists one per row.
      value = string.Join(Environment.NewLine, WebCrawlerProject.CommonDefaultDocuments);

      InformationDialog.ShowDialog(OptionsDialogStrings.CommonNames, OptionsDialogStrings.CommonNamesDescription, value);
    }

    #endregion Methods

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

    #region Initialisation

    private void InitializeComponent()
    {
      this._defaultDocumentsTextBox = new FilterCollectionTextBox();
      this._defaultDocumentsLabel = new Label();
      this._viewDefaultsLink = new LinkLabel();
      this._helpLabel = new Label();
      this.SuspendLayout();
      //
      // _defaultDocumentsTextBox
      //
      this._defaultDocumentsTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._defaultDocumentsTextBox.CueText = null;
      this._defaultDocumentsTextBox.Location = new Point(0, 16);
      this._defaultDocumentsTextBox.Name = "_defaultDocumentsTextBox";
      this._defaultDocumentsTextBox.Size = new Size(355, 163);
      this._defaultDocumentsTextBox.TabIndex = 1;
      //
      // _defaultDocumentsLabel
      //
      this._defaultDocumentsLabel.AutoSize = true;
      this._defaultDocumentsLabel.Location = new Point(-3, 0);
      this._defaultDocumentsLabel.Name = "_defaultDocumentsLabel";
      this._defaultDocumentsLabel.Size = new Size(99, 13);
      this._defaultDocumentsLabel.TabIndex = 0;
      this._defaultDocumentsLabel.Text = "Detected default documents";
      //
      // _viewDefaultsLink
      //
      this._viewDefaultsLink.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this._viewDefaultsLink.HoverColor = Color.Empty;
      this._viewDefaultsLink.Location = new Point(0, 198);
      this._viewDefaultsLink.Name = "_viewDefaultsLink";
      this._viewDefaultsLink.RegularColor = Color.Empty;
      this._viewDefaultsLink.Size = new Size(215, 14);
      this._viewDefaultsLink.TabIndex = 3;
      this._viewDefaultsLink.Text = "This is a list of common file names to use.";
      this._viewDefaultsLink.Click += this.ViewDefaultsLink_Click;
      //
      // _helpLabel
      //
      this._helpLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this._helpLabel.AutoSize = true;
      this._helpLabel.Location = new Point(-2, 182);
      this._helpLabel.Name = "_helpLabel";
      this._helpLabel.Size = new Size(355, 13);
      this._helpLabel.TabIndex = 2;
      this._helpLabel.Text = "Specify the documents that are used by default when the path to the resource ends with a '/' – in other words, when there is no explicit resource, use these in order to find a default document.";
      //
      // DefaultDocumentSettingsEditor
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.AutoScroll = false;
      this.Controls.Add(this._helpLabel);
      this.Controls.Add(this._viewDefaultsLink);
      this.Controls.Add(this._defaultDocumentsTextBox);
      this.Controls.Add(this._defaultDocumentsLabel);
      this.Name = "DefaultDocumentSettingsEditor";
      this.Size = new Size(353, 212);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion Initialisation
  }
}
