/*
 * A command, also bound to Ctrl+L, that lists every link in the project's link map in a dialog
 * rooted at the project's website address.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class ViewLinkMapCommand : CrawlerCommand
  {
    public ViewLinkMapCommand()
      : base("ResourceViewLinks")
    {
      this.ShortcutKeys = Keys.Control | Keys.L;
      this.SmallImageName = "IconViewLinks16";
      this.Text = "View all &downloaded links";
    }

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      WebCrawlerProject settings;

      base.Execute(commandSource, arguments);

      settings = this.Settings;

      // The checks run in order. The project must pass validation at the Uri level, then the link
      // map must hold at least one entry, or an information message is shown. Only after both is
      // the dialog built, run and disposed.
      if (!WebCrawlerUiHelpers.ValidateProjectProperties(settings, ValidationLevels.Uri))
      {
        // bail
      }
      else if (settings.LinkMap.Count == 0)
      {
        MessageWindow.Show("No links are available for viewing", this.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      else
      {
        using (WebsiteLinksDialog dialog = new WebsiteLinksDialog(settings.LinkMap, UriHelpers.CreateUri(settings.Uri)))
        {
          dialog.Run();
        }
      }
    }
  }
}
