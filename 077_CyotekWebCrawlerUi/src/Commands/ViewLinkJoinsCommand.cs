/*
 * Shows the link joins dialog for one address in the project's link map, but only after the
 * project passes validation of its Uri.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class ViewLinkJoinsCommand : CrawlerCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ViewLinkJoinsCommand"/> class.
    /// </summary>
    public ViewLinkJoinsCommand()
      : base("ViewLinkJoinsCommand.Name")
    {
      this.SmallImageName = "LinkUpIcon16";
      this.Text = "View Link Joins...";
    }

    #endregion

    #region Overridden Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      WebCrawlerProject project;
      Uri uri;

      base.Execute(commandSource, arguments);

      project = this.Settings;
      // If validation fails, no dialog is shown.
      if (WebCrawlerUiHelpers.ValidateProjectProperties(project, ValidationLevels.Uri))
      {
        // A Uri passed as the first argument takes priority. Any other first argument, or none,
        // falls back to the project's own address.
        if (arguments.Length > 0 && arguments[0] is Uri)
        {
          uri = (Uri)arguments[0];
        }
        else
        {
          uri = project.GetUri();
        }

        // The chosen address indexes the link map, and that entry is passed to the dialog along
        // with the address.
        using (ViewLinkJoinsDialog form = new ViewLinkJoinsDialog(uri, project.LinkMap[uri]))
        {
          form.Run();
        }
      }
    }

    #endregion
  }
}
