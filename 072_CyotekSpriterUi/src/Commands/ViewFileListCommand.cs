/*
 * Defines a command, bound to Ctrl+5, that activates the file list viewer. The viewer is looked up
 * by a string key in the service manager's viewer registry.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class ViewFileListCommand : CommandBase
  {
    #region Constructors

    public ViewFileListCommand()
      : base("Application.View.FileList")
    {
      Text = "&File List";
      SmallImageName = "file";
      ShortcutKeys = Keys.Control | Keys.D5;
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The registry key differs from the command name and must match how the viewer was
      // registered.
      this.Application.ActivateView(ServiceManager.Current.ViewerManager["FilesListProperties"]);
    }

    #endregion
  }
}
