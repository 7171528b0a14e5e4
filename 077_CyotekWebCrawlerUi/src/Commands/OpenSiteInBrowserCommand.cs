/*
 * Launches a site address with the system's default handler. The address comes from the caller's
 * first argument or, if there are no arguments, from the project settings. A missing address and a
 * failed launch both end in a warning box instead of an exception.
 */
using System;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class OpenSiteInBrowserCommand : CrawlerCommand
  {
    #region Constructors

    public OpenSiteInBrowserCommand()
      : base(WebCrawlerCrawlerStrings.OpenSiteInBrowserTitle)
    {
      this.SmallImageName = Icons.OpenInBrowser;
      this.Text = WebCrawlerCrawlerStrings.OpenSiteInBrowserButtonText;
      this.ToolTipText = WebCrawlerCrawlerStrings.OpenSiteInBrowserToolTip;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      string uri;

      // The base Execute runs before the address is read, so anything it sets up is already in
      // place.
      base.Execute(commandSource, arguments);

      // With no arguments the configured Settings.Uri is used. Otherwise the first argument's
      // ToString() is used, so a Uri or a string both work, and any further arguments are ignored.
      uri = arguments.Length == 0 ? this.Settings.Uri : arguments[0].ToString();

      // Null, empty and whitespace-only addresses, such as "  ", all go to the warning branch and
      // never reach StartProcess.
      if (!string.IsNullOrWhiteSpace(uri))
      {
        try
        {
          ProcessHelpers.StartProcess(uri);
        }
        catch (Exception ex)
        {
          MessageWindow.Show(ex, WebCrawlerCrawlerStrings.ErrorOpenSiteInBrowser, System.Windows.Forms.MessageBoxIcon.Warning);
        }
      }
      else
      {
        MessageWindow.Show(WebCrawlerCrawlerStrings.ErrorOpenSiteInBrowserNoSite, System.Windows.Forms.MessageBoxIcon.Warning);
      }
    }

    #endregion Methods
  }
}
