using System.ComponentModel;

namespace Cyotek.ApplicationServices.Commands
{
  /// <summary>
  /// Toggles the visibility of the status bar
  /// </summary>
  [AutoLoad,
   Localizable(true)]
  public class StatusBarToggleCommand : BooleanAppSettingsCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="StatusBarToggleCommand"/> class.
    /// </summary>
    public StatusBarToggleCommand()
      : base("&Status Bar", "ShowStatusBar")
    {
      this.Accelerator = 'b';
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Called when the setting changes; updates the visibility of the status bar.
    /// </summary>
    protected override void OnSettingChanged()
    {
      // The base call runs first so Selected holds the new setting before the status bar is
      // updated.
      base.OnSettingChanged();

      this.Application.StatusBar.Visible = this.Selected;
    }

    #endregion
  }
}
