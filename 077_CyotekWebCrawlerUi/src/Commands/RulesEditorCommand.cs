/*
 * Toolbar command bound to Ctrl+R that opens the settings dialog on the rules category. The
 * tooltip is the status label's default text rather than a rules-specific string.
 */
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public sealed class RulesEditorCommand : ProjectOptionsCommand
  {
    #region Constructors

    public RulesEditorCommand()
      : base(WebCrawlerCrawlerStrings.RulesEditorCommandDescription)
    {
      this.Text = WebCrawlerCrawlerStrings.RulesEditorCommandText;
      this.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R;
      this.ToolTipText = CyotekToolStripStatusLabel.DefaultStatusText;
      // The icon is named by its full embedded-resource path rather than through an Icons member,
      // so renaming or moving that resource file breaks this string.
      this.SmallImageName = "Cyotek.Web.Crawler.Ui.Resources.CommandIcons.text_blockquote.png";
    }

    #endregion Constructors

    #region Methods

    protected override System.Windows.Forms.DialogResult ShowOptionsDialog(Cyotek.ApplicationServices.OptionDialogInitializationEventArgs args)
    {
      return SettingsDialog.ShowDialog(WebCrawlerOptionPages.RulesSettingsCategory);
    }

    #endregion Methods
  }
}
