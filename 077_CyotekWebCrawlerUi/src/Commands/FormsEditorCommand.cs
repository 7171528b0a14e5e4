/*
 * Toolbar command that opens the settings dialog on the web authentication pages. It also sets a
 * dialog title, using the same description text it passes to the base constructor and shows as the
 * tooltip.
 */
using Cyotek.ApplicationServices.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public sealed class FormsEditorCommand : ProjectOptionsCommand
  {
    #region Constructors

    public FormsEditorCommand()
      : base(WebCrawlerCrawlerStrings.WebAuthenticationCommandDescription)
    {
      this.SmallImageName = Icons.Form;
      this.ToolTipText = WebCrawlerCrawlerStrings.WebAuthenticationCommandDescription;
      this.Text = WebCrawlerCrawlerStrings.WebAuthenticationTabHeader;
      this.DialogTitle = WebCrawlerCrawlerStrings.WebAuthenticationCommandDescription;
    }

    #endregion Constructors

    #region Methods

    protected override System.Windows.Forms.DialogResult ShowOptionsDialog(Cyotek.ApplicationServices.OptionDialogInitializationEventArgs args)
    {
      // The page tree comes from CreateAuthenticationPropertiesTree on every call. The domain
      // alias and rules editors pass a fixed category instead.
      return SettingsDialog.ShowDialog(WebCrawlerOptionPages.CreateAuthenticationPropertiesTree());
    }

    #endregion Methods
  }
}
