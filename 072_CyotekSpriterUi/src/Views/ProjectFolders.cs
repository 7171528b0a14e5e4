/*
 * Describes a properties-type viewer with its caption, icon and position. Each call to
 * CreateControl builds a new ProjectFoldersView.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Ui.Views
{
  /// <summary>
  /// Registers the watched folders view, which ViewFoldersListCommand activates.
  /// </summary>
  [AutoLoad]
  public class ProjectFolders : ViewerBase
  {
    #region Constructors

    public ProjectFolders()
      : base(Constants.IdViewWatchedFolders)
    {
      this.Text = Resources.ViewFoldersListCommand_Text;
      this.SmallImageName = Constants.ImageIdCommandViewFolderList;
      this.Type = ViewerType.Properties;
      // Ordered 60, which places it after the custom fields viewer (50).
      this.OrderIndex = 60;
    }

    #endregion

    #region Methods

    protected override Control CreateControl()
    {
      return new ProjectFoldersView();
    }

    #endregion
  }
}
