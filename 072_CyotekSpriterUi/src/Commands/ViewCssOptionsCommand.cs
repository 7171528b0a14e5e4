/*
 * Brings the CSS view forward: it looks the view up by name in the current service manager's
 * viewer registry and asks the application to activate it.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class ViewCssOptionsCommand : CommandBase
  {
    #region *Constructors*

    public ViewCssOptionsCommand()
      : base(Constants.CommandNames.ViewCssOptions)
    {
      this.Text = Resources.ViewCssOptionsCommand_Text;
      this.SmallImageName = Bitmaps.Css;
      this.ShortcutKeys = System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton | System.Windows.Forms.Keys.ShiftKey | System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.Control;
    }

    #endregion

    #region Instance methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The lookup goes through ServiceManager.Current, so a view must be registered under
      // Constants.ViewNames.Css before this command runs.
      this.Application.ActivateView(ServiceManager.Current.ViewerManager[Constants.ViewNames.Css]);
    }

    #endregion
  }
}
