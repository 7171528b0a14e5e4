/*
 * Ties a toggle command to the boolean application setting for showing the pixel grid, giving it
 * display text, an icon and a tooltip.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class ShowPixelGridCommand : BooleanAppSettingsCommand
  {
    #region Constructors

    /// <summary>
    /// The command id is the grid toggle id, while the second argument names the pixel-grid setting
    /// it is bound to.
    /// </summary>
    public ShowPixelGridCommand()
      : base(Constants.IdCommandToggleShowGrid, Constants.AppSettingShowPixelGrid)
    {
      this.Text = Resources.AppSettingCommand_ShowPixelGrid_Text;
      this.SmallImageName = Constants.ImageIdCommandToggleShowGrid;
      this.ToolTipText = Resources.AppSettingCommand_ShowPixelGrid_Description;
    }

    #endregion
  }
}
