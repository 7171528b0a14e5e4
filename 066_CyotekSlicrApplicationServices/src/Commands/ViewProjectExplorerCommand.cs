/*
 * Command that activates the project explorer view by name, shown with localized text and an icon,
 * and bound to Ctrl+4.
 */
using Cyotek.ApplicationServices.Windows.Forms.Commands;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  [Cyotek.ApplicationServices.AutoLoad]
  public class ViewProjectExplorerCommand
    : ActivateViewCommand
  {
    #region Constructors

    public ViewProjectExplorerCommand()
      : base(Constants.ViewProjectExplorerCommandName)
    {
      this.Text = Strings.ViewProjectExplorerCommandText;
      this.SmallImageName = Constants.ResourceTemplateSmall(Constants.ViewProjectExplorerCommandName);
      // The view name reuses the command name, so the view must be registered under that same
      // name.
      this.ViewName = Constants.ViewProjectExplorerCommandName;
      this.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D4;
    }

    #endregion
  }
}
