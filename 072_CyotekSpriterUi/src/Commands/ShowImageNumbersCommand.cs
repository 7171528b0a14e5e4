/*
 * Ties a toggle command to the boolean application setting for showing image numbers, giving it
 * display text, an icon and a tooltip.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class ShowImageNumbersCommand : BooleanAppSettingsCommand
  {
    #region Constructors

    /// <summary>
    /// The second base argument names the setting this toggle is bound to.
    /// </summary>
    public ShowImageNumbersCommand()
      : base(Constants.IdCommandShowImageNumbers, Constants.AppSettingShowImageNumbers)
    {
      this.Text = Resources.AppSettingCommand_ShowImageNumbers_Text;
      this.SmallImageName = Constants.ImageIdCommandShowImageNumbers;
      this.ToolTipText = Resources.AppSettingCommand_ShowImageNumbers_Description;
    }

    #endregion
  }
}
