/*
 * Menu command that toggles a toolbar's visibility. It is named after the toolbar and starts
 * selected to match whether the toolbar is visible.
 */
using static Cyotek.SettingsKey;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Commands
{
  public class ToolbarMenuCommand : CommandBase
  {
    #region Private Fields

    private readonly IToolbar _toolbar;

    #endregion Private Fields

    #region Public Constructors

    public ToolbarMenuCommand(IToolbar toolbar)
      : base(Resources.Resources.TOOLBAR_MENU_COMMAND + toolbar.Name)
    {
      this._toolbar = toolbar;
      this.Selected = toolbar.Visible;
      this.Text = this._toolbar.Text;
    }

    #endregion Public Constructors

    #region Public Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // Selected is read after base.Execute, so whatever value it holds at that point is applied
      // to the toolbar and saved under a setting named per toolbar.
      this._toolbar.Visible = this.Selected;
      DefaultSettings.SaveSetting(string.Format(Resources.Resources.MENU_SETTINGS_VISIBLE_FORMAT, this._toolbar.Name), this.Selected);
    }

    #endregion Public Methods
  }
}
