/*
 * Builds a read-only plain-text summary of the wizard's project settings each time the page is
 * entered, and stores the user's "don't show again" choice in the wizard's shared values when
 * moving on. The text is assembled line by line from resource format strings, with tab-indented
 * lists for extra root URIs and rules. Nothing is cached, so changes made on earlier pages appear
 * on every re-entry.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Cyotek.Collections;
using Cyotek.Web.Crawler;
using Cyotek.Windows.Forms;
using TextBox = System.Windows.Forms.TextBox;

namespace Cyotek.WebCopy.Wizards.Pages
{
  public class NewProjectWizardSummaryPage : NewProjectWizardPage
  {
    #region Fields

    private System.ComponentModel.IContainer components;

    private TextBox _summaryTextBox;

    private CheckBox _doNotShowCheckBox;

    #endregion

    #region  Constructors

    public NewProjectWizardSummaryPage()
    {
      InitializeComponent();
    }

    #endregion

    #region  Properties 

    public override string StepText
    {
      get { return Resources.Page_Summary_StepText; }
    }

    #endregion

    #region  Methods 

    /// <summary>
    /// Rebuilds the whole text from scratch on every entry and calls the base only after the text
    /// box has been filled.
    /// </summary>
    protected override void OnMoveInto()
    {
      WebCopyProject project;

      project = this.Project;

      StringBuilder builder;
      builder = new StringBuilder();

      builder.AppendFormat(Resources.Page_Summary_FriendlyName, project.Uri).AppendLine();

      // Additional roots follow the main URI, each on its own tab-indented line.
      for (int i = 0; i < project.AdditionalRootUris.Count; i++)
      {
        builder.Append('\t').AppendLine(project.AdditionalRootUris[i].OriginalString);
      }

      builder.AppendFormat(Resources.Page_Summary_CrawlAboveRoot, project.CrawlAboveRoot.ToYesNoString()).AppendLine();

      builder.AppendLine();

      builder.AppendFormat(Resources.Page_Summary_SaveFolder, project.SaveFolder).AppendLine();
      builder.AppendFormat(Resources.Page_Summary_CreateFolderForDomain,
          project.CreateFolderForDomain.ToYesNoString()).AppendLine();
      builder.AppendFormat(Resources.Page_Summary_FlattenWebsiteDirectories,
          project.FlattenWebsiteDirectories.ToYesNoString()).AppendLine();
      builder.AppendFormat(Resources.Page_Summary_EmptySaveFolder, project.EmptySaveFolderBeforeCrawl.ToYesNoString()).AppendLine();
      builder.AppendFormat(Resources.Page_Summary_UseRecycleBin, project.UseRecycleBin.ToYesNoString()).AppendLine();
      builder.AppendLine();

      // Only on or off is shown, so every mode other than Disabled reads as yes.
      builder.AppendFormat(Resources.Page_Summary_EmbeddedBrowserMode,
          (project.EmbeddedBrowserMode != EmbeddedBrowserMode.Disabled).ToYesNoString()).AppendLine();

      builder.AppendLine();

      // The depth appears only when the limit is enabled. For example, enabled with a value of 3
      // formats the set-depth text with 3, while a disabled limit shows the no-limit text whatever
      // Value holds.
      builder.AppendFormat(Resources.Page_Summary_MaximumDepth,
              project.ScanDepth.Enabled
                  ? string.Format(Resources.Page_Summary_MaximumDepth_SetDepth, project.ScanDepth.Value)
                  : Resources.Page_Summary_MaximumDepth_NoLimit)
          .AppendLine();

      builder.AppendLine();

      builder.AppendFormat(Resources.Page_Summary_UserAgent,
        project.UseDefaultUserAgent ? Resources.Page_Summary_UserAgent_UseDefault : project.UserAgent).AppendLine();

      builder.AppendLine();

      // Each flag is tested separately with a bitwise AND, so several crawl modes can read yes at
      // once.
      builder.AppendFormat(Resources.Page_Summary_CrawlSubDomains,
        ((project.CrawlMode & CrawlMode.SubDomains) != 0).ToYesNoString()).AppendLine();
      builder.AppendFormat(Resources.Page_Summary_CrawlSiblingDomains,
        ((project.CrawlMode & CrawlMode.SiblingDomains) != 0).ToYesNoString()).AppendLine();
      builder.AppendFormat(Resources.Page_Summary_CrawlEverything,
        ((project.CrawlMode & CrawlMode.Everything) != 0).ToYesNoString()).AppendLine();
      builder.AppendFormat(Resources.Page_Summary_DownloadAllResources,
        ((project.CrawlMode & CrawlMode.DownloadAllResources) != 0).ToYesNoString()).AppendLine();

      builder.AppendLine();

      // The heading has no line break. With no rules, the none text follows it on the same line;
      // otherwise the first tab-indented rule does.
      builder.Append(Resources.Page_Summary_Rules);

      if (project.Rules.Count > 0)
      {
        for (int i = 0; i < project.Rules.Count; i++)
        {
          builder.Append('\t').AppendLine(project.Rules[i].ToString());
        }
      }
      else
      {
        builder.AppendLine(Resources.Page_Summary_Rules_None);
      }

      _summaryTextBox.Text = builder.ToString();
      _summaryTextBox.AutoDetectTabStops();

      base.OnMoveInto();
    }

    protected override void OnMoveNext()
    {
      // The check box state is stored under the website-information hide key before the base moves
      // on, so later pages can read it.
      this.Wizard.Values[Constants.Wizards.WebsiteInformationHideKey] = this._doNotShowCheckBox.Checked;

      base.OnMoveNext();
    }

    /// <summary>
    /// The designer container is disposed only when disposing is true.
    /// </summary>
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
            this._summaryTextBox = new System.Windows.Forms.TextBox();
            this._doNotShowCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // _summaryTextBox
            // 
            this._summaryTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._summaryTextBox.Location = new System.Drawing.Point(0, 0);
            this._summaryTextBox.Multiline = true;
            this._summaryTextBox.Name = "_summaryTextBox";
            this._summaryTextBox.ReadOnly = true;
            this._summaryTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._summaryTextBox.Size = new System.Drawing.Size(587, 231);
            this._summaryTextBox.TabIndex = 0;
            // 
            // _doNotShowCheckBox
            // 
            this._doNotShowCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._doNotShowCheckBox.AutoSize = true;
            this._doNotShowCheckBox.Location = new System.Drawing.Point(0, 237);
            this._doNotShowCheckBox.Name = "_doNotShowCheckBox";
            this._doNotShowCheckBox.Size = new System.Drawing.Size(310, 17);
            this._doNotShowCheckBox.TabIndex = 1;
            this._doNotShowCheckBox.Text = "Don\'t show this information again while a current project is in use.";
            this._doNotShowCheckBox.UseVisualStyleBackColor = true;
            // 
            // NewProjectWizardSummaryPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._doNotShowCheckBox);
            this.Controls.Add(this._summaryTextBox);
            this.Name = "NewProjectWizardSummaryPage";
            this.Size = new System.Drawing.Size(587, 254);
            this.ResumeLayout(false);
            this.PerformLayout();
    }
    #endregion
  }
}
