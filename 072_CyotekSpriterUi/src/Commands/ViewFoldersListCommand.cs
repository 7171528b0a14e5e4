/*
 * Activates the watched-folders view through the application, fetching it from the service
 * manager's viewer registry by its id.
 */
using Cyotek.ApplicationServices;
using Cyotek.Spriter.ApplicationServices;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class ViewFoldersListCommand : CommandBase
  {
    public ViewFoldersListCommand()
      : base(Constants.IdCommandViewFolderList)
    {
      this.Text = Resources.ViewFoldersListCommand_Text;
      this.SmallImageName = Constants.ImageIdCommandViewFolderList;
      this.ShortcutKeys = System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.ShiftKey | System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.Control;
    }

    #region Overrides

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The view is looked up on each run rather than cached, so whatever instance the viewer
      // manager holds at that moment is activated.
      this.Application.ActivateView(ServiceManager.Current.ViewerManager[Constants.IdViewWatchedFolders]);
    }

    #endregion
  }
}
