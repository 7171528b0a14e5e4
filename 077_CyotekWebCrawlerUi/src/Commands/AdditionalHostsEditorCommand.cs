using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  /// <summary>
  /// A command that displays <see cref="SettingsDialog"/> on the
  /// <see cref="WebCrawlerOptionPages.AdditionalHostsSettingsCategory"/> category.
  /// </summary>
  public sealed class AdditionalHostsEditorCommand : ProjectOptionsCommand
  {
    #region  Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AdditionalHostsEditorCommand"/> class.
    /// </summary>
    public AdditionalHostsEditorCommand()
      : base("AdditionalHostsEditorCommand.NameOverride")
    {
      this.Text = "Additional Hosts...";
      this.SmallImageName = "DnsIcon16";
    }

    #endregion

    #region Overridden Methods

    /// <summary>
    /// Override this method to launch the appropriate settings dialog.
    /// </summary>
    /// <param name="args">Event arguments that detail whether the import path should be
    /// displayed and if so, allows your application to override the default.
    /// </param>
    /// <returns>
    /// A valid <see cref="DialogResult"/> value representing the result of the display operation.
    /// </returns>
    protected override DialogResult ShowOptionsDialog(OptionDialogInitializationEventArgs args)
    {
      // Opens the shared settings dialog directly on the additional hosts page; the initialization
      // arguments are not used.
      return SettingsDialog.ShowDialog(WebCrawlerOptionPages.AdditionalHostsSettingsCategory);
    }

    #endregion
  }
}
