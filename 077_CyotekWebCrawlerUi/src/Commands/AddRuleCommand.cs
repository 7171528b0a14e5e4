/*
 * Adds a crawl rule to the current project. The pattern comes from the first command argument and
 * is converted against the project address. If a rule with the same pattern already exists, a
 * message is shown; otherwise the pattern is opened in the rule editor dialog.
 */
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  /// <summary>
  /// Command that can be used to add a rule to the project and displays the <see cref="EditRuleDialog"/>
  /// </summary>
  public class AddRuleCommand : CrawlerCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AddRuleCommand"/> class.
    /// </summary>
    public AddRuleCommand()
      : base("AddRuleCommand.NameOverride")
    {
      this.Text = "Add Rule...";
      this.Description = "Add a rule to the project";
    }

    #endregion

    #region Overridden Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      string pattern;
      WebCrawlerProject project;

      base.Execute(commandSource, arguments);

      project = this.Settings;
      // With no arguments the pattern is empty, so nothing happens past the base call. Any
      // argument is turned into text with ToString.
      pattern = (arguments.Length == 0) ? string.Empty : arguments[0].ToString();

      if (!string.IsNullOrEmpty(pattern))
      {
        pattern = Rule.GetPatternFromUri(project.Uri, pattern);

        // Patterns compare case-insensitively under the invariant culture, so an existing "/Blog"
        // rule blocks a new "/blog".
        if (project.Rules.Any(p => string.Equals(p.Pattern, pattern, System.StringComparison.InvariantCultureIgnoreCase)))
        {
          MessageWindow.Show("An identical rule already exists.", string.Format("A rule with the pattern '{0}' already exists. Please specify a different pattern.", pattern), this.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        else
        {
          using (EditRuleDialog form = new EditRuleDialog(project, pattern))
          {
            form.Run();
          }
        }
      }
    }

    #endregion
  }
}
