/*
 * Ties a toggle command to the boolean application setting for showing image names, giving it
 * display text, an icon and a tooltip.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class ShowImageNamesCommand : BooleanAppSettingsCommand
  {
    #region Constructors

    /// <summary>
    /// The second base argument names the setting this toggle is bound to.
    /// </summary>
    public ShowImageNamesCommand()
      : base(Constants.IdCommandShowImageNames, Constants.AppSettingShowImageNames)
    {
      this.Text = Resources.AppSettingCommand_ShowImageNames_Text;
      this.SmallImageName = Constants.ImageIdCommandShowImageNames;
      this.ToolTipText = Resources.AppSettingCommand_ShowImageNames_Description;
    }

    #endregion
  }
}
