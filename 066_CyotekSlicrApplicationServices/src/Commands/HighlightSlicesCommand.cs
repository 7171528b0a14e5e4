/*
 * Toggle command tied to the HighlightSlices boolean application setting;
 * BooleanAppSettingsCommand does the work, and this class only supplies its name, setting key,
 * text, icon and tooltip.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Slicr.ApplicationServices.Settings;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  [Cyotek.ApplicationServices.AutoLoad]
  public class HighlightSlicesCommand
    : BooleanAppSettingsCommand
  {
    #region Constructors

    public HighlightSlicesCommand()
      : base(Constants.HighlightSlicesCommandName, AppSettingNames.HighlightSlices)
    {
      this.Text = Strings.HighlightSlicesCommandText;
      // The small icon's resource name comes from the command name through the shared
      // ResourceTemplateSmall template.
      this.SmallImageName = Constants.ResourceTemplateSmall(Constants.HighlightSlicesCommandName);
      this.ToolTipText = Strings.HighlightSlicesCommandToolTipText;
    }

    #endregion
  }
}
