/*
 * Welcome dialog for the entry assembly. On load it fills the header with the product title,
 * version and small about image. It then sets captions through TranslationServices when language
 * folders exist, or else fills the designer's "{0}" placeholders with the product name. Link
 * clicks open web addresses, show help topics against the application's main form, or open a
 * sample file through the application service. The help topic and sample file given to the
 * constructor decide whether the getting-started link is enabled and the sample link shown. The
 * parameterless constructor leaves both null, so that link is disabled and the sample link hidden.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.ExceptionHandler;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public partial class WelcomeDialog : Dialog
  {
    #region Fields

    /// <summary>
    /// Topic shown by the getting-started link; when null or empty, OnLoad disables that link.
    /// </summary>
    private readonly string _helpTopic;

    /// <summary>
    /// Path handed to the application's OpenFile; when null or empty, OnLoad hides the load-sample
    /// link.
    /// </summary>
    private readonly string _sampleFile;

    #endregion

    #region Instance Methods

    public WelcomeDialog()
    {
      this.InitializeComponent();
    }

    public WelcomeDialog(string helpTopic, string sampleFile)
      : this()
    {
      _helpTopic = helpTopic;
      _sampleFile = sampleFile;
    }

    #endregion

    #region Protected Methods

    protected override void OnLoad(EventArgs e)
    {
      Assembly assembly;
      string productTitle;
      string productName;

      base.OnLoad(e);

      assembly = Assembly.GetEntryAssembly();
      productTitle = AssemblyHelpers.GetProductTitle(assembly);
      productName = productTitle;

      if (productName.StartsWith("The ", StringComparison.OrdinalIgnoreCase))
      {
        productName = productName.Substring(7);
      }

      // Icon
      _aboutBoxImage.Image = AssemblyHelpers.GetSmallAboutImage(assembly);

      // The header uses the full title, while window and link captions use productName.
      _productNameLabel.Text = productTitle + " " + AssemblyHelpers.GetProductVersion(assembly);

      // Labels
      if (TranslationProvider.LanguageFoldersPresent)
      {
        TranslationServices.T(this, Strings.WelcomeDialog_Title, productName);
        TranslationServices.T(_whatsNewLabel, Strings.WelcomeDialog_WhatsNew);
        TranslationServices.T(_supportLabel, Strings.WelcomeDialog_Support);
        TranslationServices.T(_helpLabel, Strings.WelcomeDialog_Help);
        TranslationServices.T(_revisionHistoryLinkLabel, Strings.WelcomeDialog_RevisionHistory, productName);
        TranslationServices.T(_visitForumsLinkLabel, Strings.WelcomeDialog_Forums, productName);
        TranslationServices.T(_reportBugsLinkLabel, Strings.WelcomeDialog_ReportBugs);
        TranslationServices.T(_getStartedLinkLabel, Strings.WelcomeDialog_GetStarted);
        TranslationServices.T(_helpContentsLinkLabel, Strings.WelcomeDialog_HelpContents);
        TranslationServices.T(_loadSampleLinkLabel, Strings.WelcomeDialog_LoadSample_Button);
        TranslationServices.T(_closeButton, Strings.Generic_Close);
      }
      else
      {
        this.Text = "Welcome to " + productName;
        // Fills the "{0}" in the designer text, e.g. "See what's new in {0}" becomes "See what's
        // new in " plus productName; without this the braces would show literally.
        _revisionHistoryLinkLabel.Text = string.Format(_revisionHistoryLinkLabel.Text, productName);
        _visitForumsLinkLabel.Text = string.Format(_visitForumsLinkLabel.Text, productName);
      }

      // fonts
      {
        // One bold font is created and shared by the three section headings.
        Font boldFont = FontFactory.Create(this.Font, FontStyle.Bold);

        _whatsNewLabel.Font = boldFont;
        _supportLabel.Font = boldFont;
        _helpLabel.Font = boldFont;

        _getStartedLinkLabel.Enabled = !string.IsNullOrEmpty(_helpTopic);
        _loadSampleLinkLabel.Visible = !string.IsNullOrEmpty(_sampleFile);
      }
    }

    #endregion

    #region Control Event Handlers

    private void ReportBugsLinkLabel_Click(object sender, EventArgs e)
    {
      ProcessHelpers.OpenUrl(Web.CyotekUri.GetCreateIssueUri());
    }

    private void CloseButton_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void VisitForumsLinkLabel_Click(object sender, EventArgs e)
    {
      ProcessHelpers.OpenUrl(Web.CyotekUri.GetForumUri());
    }

    private void VisitWebsiteButton_Click(object sender, EventArgs e)
    {
      // Passes an empty topic rather than _helpTopic, so this link works whether or not a topic
      // was supplied.
      HelpSystem.ShowTopic(ServiceManager.Current.Application.MainForm, string.Empty);
    }

    private void VisitSampleLinkLabel_Clicked(object sender, EventArgs e)
    {
      // Runs LoadSample through ExceptionManager.PerformAction, passing a description of the
      // action and a message text for that helper to use.
      ExceptionManager.PerformAction(this.LoadSample, Strings.LoadExampleActionText, MessageBoxText.PleaseLetKnowFindingText);
    }

    private void VisitWikiLinkLabel_Click(object sender, EventArgs e)
    {
      HelpSystem.ShowTopic(ServiceManager.Current.Application.MainForm, _helpTopic);
    }

    private void ShowRevisionHistoryLinkLabel_Click(object sender, EventArgs e)
    {
      ProcessHelpers.OpenUrl(Web.CyotekUri.GetRevisionHistoryUri());
    }

    #endregion

    #region Private Methods

    private void LoadSample()
    {
      // Reached only from the sample link, which OnLoad shows only when _sampleFile is non-empty.
      ServiceManager.Current.Application.OpenFile(_sampleFile);
    }

    #endregion
  }
}
