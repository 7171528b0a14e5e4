using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Slicr.ApplicationServices.Properties;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  /// <summary>
  /// Toggles the saved ShowConnections setting, keyed by nameof so the key follows
  /// the property name.
  /// </summary>
  [AutoLoad]
  public class ShowConnectionsCommand : BooleanAppSettingsCommand
  {
    #region Instance Members

    public ShowConnectionsCommand()
      : base(SlicrCommands.ShowConnections, nameof(SlicrAppSettings.ShowConnections))
    {
      // No small image is assigned, unlike the image and slice index toggles.
      this.Text = SlicrCommands.ShowConnectionsName;
      this.ToolTipText = SlicrCommands.ShowConnectionsTip;
    }

    #endregion
  }
}
