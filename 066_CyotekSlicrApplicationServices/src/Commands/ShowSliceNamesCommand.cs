/*
 * Toggle command bound to the ShowSliceNames boolean application setting; the behaviour comes from
 * BooleanAppSettingsCommand, and this class only sets its name, setting key, text, icon and
 * tooltip.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Slicr.ApplicationServices.Settings;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  [Cyotek.ApplicationServices.AutoLoad]
  public class ShowSliceNamesCommand
    : BooleanAppSettingsCommand
  {
    #region Constructors

    public ShowSliceNamesCommand()
      : base(Constants.ShowSliceNamesCommandName, AppSettingNames.ShowSliceNames)
    {
      this.Text = Strings.ShowSliceNamesCommandText;
      this.SmallImageName = Constants.ResourceTemplateSmall(Constants.ShowSliceNamesCommandName);
      this.ToolTipText = Strings.ShowSliceNamesCommandToolTipText;
    }

    #endregion
  }
}
