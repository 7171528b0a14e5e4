using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Slicr.ApplicationServices.Properties;
using Cyotek.Slicr.Resources;
using Cyotek.Slicr.Ui;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  /// <summary>
  /// Toggles the saved ShowImage setting; nameof keeps the key tied to the settings
  /// property so a rename cannot silently break it.
  /// </summary>
  [AutoLoad]
  public class ShowImageCommand : BooleanAppSettingsCommand
  {
    #region Instance Members

    /// <summary>
    /// Text, tooltip and icon come from shared resources rather than literals.
    /// </summary>
    public ShowImageCommand()
      : base(SlicrCommands.ShowImage, nameof(SlicrAppSettings.ShowImage))
    {
      this.Text = SlicrCommands.ShowImageName;
      this.ToolTipText = SlicrCommands.ShowImageTip;
      this.SmallImageName = nameof(SlicrResources.Slices_16);
    }

    #endregion
  }
}
