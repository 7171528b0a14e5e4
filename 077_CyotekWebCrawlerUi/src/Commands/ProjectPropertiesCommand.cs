/*
 * An options command bound to F9 whose image name, caption, tooltip and dialog title are all
 * looked up by number from the embedded string table.
 */
using System.Reflection;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public sealed class ProjectPropertiesCommand : ProjectOptionsCommand
  {
    #region Constructors

    public ProjectPropertiesCommand()
      : base("ResourceProjProperties")
    {
      this.ShortcutKeys = Keys.F9;
      this.SmallImageName = EmbeddedStringTable.LookupString(19276);
      this.Text = EmbeddedStringTable.LookupString(17547);
      this.ToolTipText = EmbeddedStringTable.LookupString(19291);
      this.DialogTitle = EmbeddedStringTable.LookupString(19320);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Returns the assembly that defines CrawlerCommand as the source for this command's image
    /// resources.
    /// </summary>
    protected override Assembly ImageResourceAssembly => typeof(CrawlerCommand).Assembly;

    #endregion
  }
}
