/*
 * Toolbar command that opens the settings dialog on the domain aliases category.
 * ProjectOptionsCommand supplies the rest of the command behaviour, and this class only chooses
 * which page is shown.
 */
using Cyotek.ApplicationServices.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public sealed class DomainAliasesEditorCommand : ProjectOptionsCommand
  {
    #region Constructors

    public DomainAliasesEditorCommand()
      : base(WebCrawlerCrawlerStrings.DomainAliasesCommandDescription)
    {
      this.SmallImageName = Icons.Alias;
      this.Description = WebCrawlerCrawlerStrings.DomainAliasesCommandDescription;
      this.Text = WebCrawlerCrawlerStrings.RulesDomainAliasStatistic;
    }

    #endregion Constructors

    #region Methods

    protected override System.Windows.Forms.DialogResult ShowOptionsDialog(Cyotek.ApplicationServices.OptionDialogInitializationEventArgs args)
    {
      // The args passed in by the base class are not used, and the dialog's result goes straight
      // back to the caller.
      return SettingsDialog.ShowDialog(WebCrawlerOptionPages.DomainAliasesSettingsCategory);
    }

    #endregion Methods
  }
}
