/*
 * Toggle command bound to the ShowPixelGrid boolean application setting; BooleanAppSettingsCommand
 * handles the setting, and this class supplies only the name, key, text, icon and tooltip.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Slicr.ApplicationServices.Settings;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  [Cyotek.ApplicationServices.AutoLoad]
  public class ShowPixelGridCommand
    : BooleanAppSettingsCommand
  {
    #region Constructors

    public ShowPixelGridCommand()
      : base(Constants.ShowPixelGridCommandName, AppSettingNames.ShowPixelGrid)
    {
      this.Text = Strings.ShowPixelGridCommandText;
      this.SmallImageName = Constants.ResourceTemplateSmall(Constants.ShowPixelGridCommandName);
      this.ToolTipText = Strings.ShowPixelGridToolTipText;
    }

    #endregion
  }
}
