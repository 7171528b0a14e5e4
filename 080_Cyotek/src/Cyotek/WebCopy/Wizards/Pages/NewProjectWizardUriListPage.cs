/*
 * Edits the project's main address, its extra start addresses and its crawl-above-root flag.
 * OnMoveInto copies these from the project into the controls, and WriteProject copies them back.
 * WriteProject runs inside CanMoveNext so the validators see the page's values, and it runs again
 * in OnMoveNext. Because WizardForm calls both on every Next click, the project is written twice
 * per click.
 */
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Web.Crawler;
using Cyotek.Web.Crawler.Ui;
using TextBox = System.Windows.Forms.TextBox;

namespace Cyotek.WebCopy.Wizards.Pages
{
  /// <summary>
  /// New Project Wizard page for the addresses to copy: the website address, more start addresses (one a line) and
  /// whether addresses above the root are crawled.
  /// </summary>
  public class NewProjectWizardUriListPage : NewProjectWizardPage
  {
    #region Fields

    private TextBox _additionalUrisTextBox;

    private CheckBox _crawlAboveRootCheckBox;

    private TextBox _uriTextBox;

    #endregion

    #region Constructors

    public NewProjectWizardUriListPage()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    public override string StepText => Resources.UriListStepText;

    /// <summary>
    /// The addresses are written to the project before they are checked, as the validators work on the project.
    /// </summary>
    protected override bool CanMoveNext
    {
      get
      {
        this.WriteProject();

        // The main address is checked on the project after writing. The extra addresses are
        // checked from the box's raw text, so a bad line blocks Next even if the parser dropped
        // it.
        return WebCrawlerUiHelpers.ValidateProjectProperties(this.Project, ValidationLevels.Uri) && WebCrawlerUiHelpers.ValidateUrlList(_additionalUrisTextBox.Text);
      }
    }

    #endregion

    #region Methods

    protected override void OnMoveInto()
    {
      WebCopyProject project;
      string[] lines;

      project = this.Project;
      lines = new string[project.AdditionalRootUris.Count];

      for (int i = 0; i < lines.Length; i++)
      {
        // OriginalString gives each address as it was entered, not Uri's normalized form, so the
        // box shows what the user typed.
        lines[i] = project.AdditionalRootUris[i].OriginalString;
      }

      _uriTextBox.Text = project.Uri;
      _additionalUrisTextBox.Lines = lines;
      _crawlAboveRootCheckBox.Checked = project.CrawlAboveRoot;

      base.OnMoveInto();
    }

    protected override void OnMoveNext()
    {
      this.WriteProject();

      base.OnMoveNext();
    }

    private void WriteProject()
    {
      WebCopyProject project;
      UriListParser parser;

      project = this.Project;
      parser = new UriListParser();
      parser.ParseText(_additionalUrisTextBox.Text);

      project.Uri = _uriTextBox.Text.Trim();
      // The source is set to the collection so that the list below is the one used. Clearing
      // before AddRange replaces the addresses instead of appending to them, which is why the
      // second write on the same click adds no duplicates.
      project.AdditionalUriSource = UriListSource.Collection;
      project.AdditionalRootUris.Clear();
      project.AdditionalRootUris.AddRange(parser.Items);
      project.CrawlAboveRoot = _crawlAboveRootCheckBox.Checked;
    }

    private void InitializeComponent()
    {
      _uriTextBox = new TextBox();
      _additionalUrisTextBox = new TextBox();
      _crawlAboveRootCheckBox = new CheckBox();
      this.SuspendLayout();
      //
      // _uriTextBox
      //
      _uriTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      _uriTextBox.Location = new Point(0, 20);
      _uriTextBox.Name = "_uriTextBox";
      _uriTextBox.Size = new Size(587, 20);
      _uriTextBox.TabIndex = 1;
      //
      // _additionalUrisTextBox
      //
      _additionalUrisTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      _additionalUrisTextBox.AcceptsReturn = true;
      _additionalUrisTextBox.Location = new Point(0, 70);
      _additionalUrisTextBox.Multiline = true;
      _additionalUrisTextBox.Name = "_additionalUrisTextBox";
      _additionalUrisTextBox.ScrollBars = ScrollBars.Both;
      _additionalUrisTextBox.Size = new Size(587, 150);
      _additionalUrisTextBox.TabIndex = 3;
      //
      // _crawlAboveRootCheckBox
      //
      _crawlAboveRootCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      _crawlAboveRootCheckBox.AutoSize = true;
      _crawlAboveRootCheckBox.Location = new Point(0, 230);
      _crawlAboveRootCheckBox.Name = "_crawlAboveRootCheckBox";
      _crawlAboveRootCheckBox.TabIndex = 4;
      _crawlAboveRootCheckBox.Text = "&Crawl above the root address";
      //
      // NewProjectWizardUriListPage
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(new Label { AutoSize = true, Location = new Point(0, 3), TabIndex = 0, Text = "Website &address:" });
      this.Controls.Add(_uriTextBox);
      this.Controls.Add(new Label { AutoSize = true, Location = new Point(0, 53), TabIndex = 2, Text = "A&dditional addresses to start from, one a line:" });
      this.Controls.Add(_additionalUrisTextBox);
      this.Controls.Add(_crawlAboveRootCheckBox);
      this.Name = "NewProjectWizardUriListPage";
      this.Size = new Size(587, 254);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
