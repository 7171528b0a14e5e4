/*
 * An options command captioned "&Settings" that opens the settings dialog on the website settings
 * editor page and returns that dialog's result.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public sealed class ProjectSettingsEditorCommand : ProjectOptionsCommand
  {
    #region Constructors

    public ProjectSettingsEditorCommand()
      : base("ResourceProjSettings")
    {
      this.Text = "&Settings";
      this.ToolTipText = "Change the settings for this project";
    }

    #endregion

    #region Protected Overridden Methods

    /// <summary>
    /// The args parameter is not used, so the page shown never varies.
    /// </summary>
    protected override DialogResult ShowOptionsDialog(OptionDialogInitializationEventArgs args)
    {
      return SettingsDialog.ShowDialog(WebCrawlerOptionPages.WebsiteSettingsEditor);
    }

    #endregion
  }
}
