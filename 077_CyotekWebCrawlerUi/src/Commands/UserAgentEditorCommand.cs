/*
 * An options command captioned "&User Agents" that opens the settings dialog on the user agent
 * settings category and returns the dialog result.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public sealed class UserAgentEditorCommand : ProjectOptionsCommand
  {
    #region Constructors

    public UserAgentEditorCommand()
      : base("ResourceEditUserAgents")
    {
      this.SmallImageName = "IconProjectEditor16";
      this.Text = "&User Agents";
      this.ToolTipText = "Manage the list of available user agents";
    }

    #endregion

    #region Overrides

    /// <summary>
    /// The args parameter is not used; the category shown is always the same.
    /// </summary>
    protected override DialogResult ShowOptionsDialog(OptionDialogInitializationEventArgs args)
    {
      return SettingsDialog.ShowDialog(WebCrawlerOptionPages.UserAgentSettingsCategory);
    }

    #endregion
  }
}
