/*
 * Defines a project options command whose text, tooltip, description and small image come from
 * string resources. When the base class asks for its dialog, it opens the settings dialog on the
 * folder options editor page.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public sealed class CopySettingsEditorCommand : ProjectOptionsCommand
  {
    #region Constructors

    public CopySettingsEditorCommand()
      : base(global::EmbeddedStringTable.LookupString(21162))
    {
      this.Text = Strings.SystemOptionsCommand_CopySettingsEditorCommand_Text;
      this.SmallImageName = "Copy16";
      this.ToolTipText = Strings.SystemOptionsCommand_CopySettingsEditorCommand_ToolTip;
      this.Description = Strings.SystemOptionsCommand_CopySettingsEditorCommand_Description;
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// The initialization arguments are not used because the page is fixed, and the dialog result
    /// goes straight back to the base class.
    /// </summary>
    protected override DialogResult ShowOptionsDialog(OptionDialogInitializationEventArgs args)
    {
      return SettingsDialog.ShowDialog(WebCrawlerOptionPages.FolderOptionsEditor);
    }

    #endregion Methods
  }
}
