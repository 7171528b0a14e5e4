/*
 * Defines a project options command that opens the settings dialog on the content types settings
 * category page when asked for its dialog. Its text, tooltip and small image come from resources,
 * and no description is set.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public sealed class InclusionExclusionSettingsEditorCommand : ProjectOptionsCommand
  {
    #region Constructors

    public InclusionExclusionSettingsEditorCommand()
      : base("InclusionExclusionSettingsEditorCommand")
    {
      this.Text = Strings.SystemOptionsCommand_InclusionExclusionSettingsEditorCommand_Text;
      this.SmallImageName = "IncludeExclude16";
      this.ToolTipText = Strings.SystemOptionsCommand_InclusionExclusionSettingsEditorCommand_ToolTip;
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// The initialization arguments are unused, and the dialog result passes straight back to the
    /// base class.
    /// </summary>
    protected override DialogResult ShowOptionsDialog(OptionDialogInitializationEventArgs args)
    {
      return SettingsDialog.ShowDialog(WebCrawlerOptionPages.ContentTypesSettingsCategory);
    }

    #endregion Methods
  }
}
