/*
 * Brings the custom fields view forward: it looks the view up by name in the current service
 * manager's viewer registry and asks the application to activate it.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class ViewCustomFieldsCommand : CommandBase
  {
    #region *Constructors*

    public ViewCustomFieldsCommand()
      : base(Constants.CommandNames.ViewCustomFields)
    {
      this.Text = Resources.ViewCustomFieldsCommand_Text;
      this.SmallImageName = Bitmaps.CustomFields;
      this.ShortcutKeys = System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.ShiftKey | System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.Control;
    }

    #endregion

    #region Instance methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The lookup goes through ServiceManager.Current, so a view must be registered under
      // Constants.ViewNames.Fields before this command runs.
      this.Application.ActivateView(ServiceManager.Current.ViewerManager[Constants.ViewNames.Fields]);
    }

    #endregion
  }
}
