using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Slicr.ApplicationServices.Properties;
using Cyotek.Slicr.Resources;
using Cyotek.Slicr.Ui;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  /// <summary>
  /// Toggles the saved ShowSliceIndexes setting; nameof ties the key to the settings
  /// property.
  /// </summary>
  [AutoLoad]
  public class ShowSliceIndexesCommand : BooleanAppSettingsCommand
  {
    #region Instance Members

    public ShowSliceIndexesCommand()
      : base(SlicrCommands.ShowSliceIndexes, nameof(SlicrAppSettings.ShowSliceIndexes))
    {
      this.Text = SlicrCommands.ShowSliceIndexesName;
      this.ToolTipText = SlicrCommands.ShowSliceIndexesTip;
      // Icon name is taken with nameof so a missing resource fails at compile time.
      this.SmallImageName = nameof(SlicrResources.Index_16);
    }

    #endregion
  }
}
