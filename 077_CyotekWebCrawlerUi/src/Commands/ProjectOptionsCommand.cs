using System.Reflection;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms.Commands;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  /// <summary>
  /// Base command for the display of project options.
  /// </summary>
  /// <seealso cref="Cyotek.ApplicationServices.Windows.Forms.Commands.OptionsCommandBase" />
  public abstract class ProjectOptionsCommand : OptionsCommandBase
  {
    #region Properties

    /// <summary>Longer text of the command (a status bar hint).</summary>
    public string Description { get; set; }

    #endregion

    #region  Constructors

    /// <summary>
    /// All project option commands share one category name so they are grouped together.
    /// </summary>
    protected ProjectOptionsCommand(string name)
      : base(name, "ProjectOptionsCommand.CategoryOverride")
    {
    }

    #endregion

    #region  Properties

    protected override Assembly ImageResourceAssembly
    {
      // Icons are resolved from the crawler UI assembly rather than the base command's assembly.
      get { return typeof(CrawlerCommand).Assembly; }
    }
    #endregion
  }
}
