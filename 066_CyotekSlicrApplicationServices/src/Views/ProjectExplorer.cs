/*
 * Registers the project explorer panel as a properties viewer with order index 30, whose control
 * is a ProjectExplorerView. Its identifier is the command name "projectexplorer".
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Slicr.ApplicationServices.Views
{
  /// <summary>
  /// The project explorer view, opened by <see cref="Commands.ViewProjectExplorerCommand"/>.
  /// </summary>
  [AutoLoad]
  public class ProjectExplorer : ViewerBase
  {
    #region Constructors

    public ProjectExplorer()
      : base(Constants.ViewProjectExplorerCommandName)
    {
      this.Text = "Project Explorer";
      this.OrderIndex = 30;
      this.Type = ViewerType.Properties;
      // The image name is built from the command name, so "projectexplorer" becomes
      // "projectexplorer16.png".
      this.SmallImageName = Constants.ResourceTemplateSmall(Constants.ViewProjectExplorerCommandName);
    }

    #endregion

    #region Methods

    protected override Control CreateControl()
    {
      return new ProjectExplorerView();
    }

    #endregion
  }
}
