/*
 * Lets the user pick the folder where the current project saves its data. The folder picker starts
 * at the existing save folder when one is set. The project's SaveFolder changes only when the
 * picker returns OK; cancelling leaves it untouched.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  /// <summary>
  /// Command for changing the save folder of a project.
  /// </summary>
  public class BrowseSaveFolderCommand : CrawlerCommand
  {
    #region Constructors

    public BrowseSaveFolderCommand()
      : base("BrowseSaveFolderCommand.NameOverride")
    {
      this.Text = "Save To:";
      this.ToolTipText = "Browse for the folder to save all data to";
      this.Description = "Set the folder to save all data to";
      this.SmallImageName = "OpenFolderIcon16";
    }

    #endregion

    #region Overridden Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      WebCrawlerProject project;

      base.Execute(commandSource, arguments);

      project = this.Settings;

      // Settings is null until a project is loaded, so the user is warned and the picker is never
      // shown.
      if (project == null)
      {
        MessageWindow.Warn("Cannot change the save folder as a project is yet to be loaded.", "Cannot set save folder");
      }
      else
      {
        using (OpenFolderDialog form = new OpenFolderDialog())
        {
          // A null or empty SaveFolder leaves the picker's starting folder at its default.
          if (!string.IsNullOrEmpty(project.SaveFolder))
          {
            form.InitialFolder = project.SaveFolder;
          }

          if (form.ShowDialog() == DialogResult.OK)
          {
            project.SaveFolder = form.SelectedPath;
          }
        }
      }
    }

    #endregion
  }
}
