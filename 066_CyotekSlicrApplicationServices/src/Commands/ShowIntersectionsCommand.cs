using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Slicr.ApplicationServices.Properties;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  /// <summary>
  /// Toggles the saved ShowIntersections setting, keyed by nameof so renaming the
  /// property updates the key.
  /// </summary>
  [AutoLoad]
  public class ShowIntersectionsCommand : BooleanAppSettingsCommand
  {
    #region Instance Members

    public ShowIntersectionsCommand()
      : base(SlicrCommands.ShowIntersections, nameof(SlicrAppSettings.ShowIntersections))
    {
      // This command sets no small image, so it shows as text only.
      this.Text = SlicrCommands.ShowIntersectionsName;
      this.ToolTipText = SlicrCommands.ShowIntersectionsTip;
    }

    #endregion
  }
}
