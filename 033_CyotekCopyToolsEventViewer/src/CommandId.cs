namespace Cyotek.CopyTools.EventViewer
{
  /// <summary>
  /// Names of the framework's commands the add-in places its menu item by (missing from the parts).
  /// </summary>
  internal static class CommandId
  {
    #region Constants

    public const string HelpAbout = "helpAbout";

    #endregion
  }
}
