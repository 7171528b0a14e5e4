/*
 * Toggles whether the main form stays above other windows: a boolean settings command whose
 * setting-changed hook copies its Selected state onto the main form's TopMost property.
 */
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoLoad]
  [Localizable(true)]
  public class AlwaysOnTopToggleCommand : BooleanAppSettingsCommand
  {
    #region Constructors

    public AlwaysOnTopToggleCommand()
      : base(CommandNames.AlwaysOnTopToggle, MenuKeys.ViewAlwaysOnTop)
    {
      this.Accelerator = 'a';
    }

    #endregion

    #region Methods

    protected override void OnSettingChanged()
    {
      base.OnSettingChanged();

      this.Application.MainForm.TopMost = this.Selected;
    }

    #endregion
  }
}
