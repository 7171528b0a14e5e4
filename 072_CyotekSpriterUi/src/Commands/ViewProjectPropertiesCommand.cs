/*
 * Defines a command, bound to Ctrl+4, that brings the project properties viewer to the front. The
 * lookup key comes from a shared constant rather than a literal.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class ViewProjectPropertiesCommand : CommandBase
  {
    #region Constructors

    public ViewProjectPropertiesCommand()
      : base("Application.View.ProjectProperties")
    {
      this.Text = "Project &Properties";
      this.SmallImageName = "folder-open";
      this.ShortcutKeys = Keys.Control | Keys.D4;
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // Using Constants.ViewNames keeps this key in step with wherever the project properties
      // viewer is registered under the same constant.
      this.Application.ActivateView(ServiceManager.Current.ViewerManager[Constants.ViewNames.ProjectProperties]);
    }

    #endregion
  }
}
