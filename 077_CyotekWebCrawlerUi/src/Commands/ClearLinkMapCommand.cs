using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  /// <summary>
  /// Clears the map containing the status details of every link that was visited in the previous run of the crawler.
  /// </summary>
  public class ClearLinkMapCommand : CrawlerCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ClearLinkMapCommand"/> class.
    /// </summary>
    public ClearLinkMapCommand()
      : base("ClearLinkMapCommand.NameOverride")
    {
      this.Text = "Clear Resource Map";
      this.Description = "Clears the list of previously crawled resources";
    }

    #endregion

    #region Overridden Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      if (MessageWindow.Show("This operation will clear all previously crawled links. Are you sure you wish to continue?", "Are you sure?", AssemblyHelpers.GetProductName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
      {
        // The scan index is reset together with the map so the next crawl starts from the
        // beginning instead of an index into an emptied map.
        this.Settings.LinkMap.Clear();
        this.Settings.ScanIndex = 0;
      }
    }

    #endregion
  }
}
