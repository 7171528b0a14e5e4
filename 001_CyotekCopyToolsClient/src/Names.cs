namespace Cyotek.CopyTools.Client
{
  /// <summary>
  /// Menu names and texts the menu builder registers (missing from the part); the context menu names are the
  /// ones MainForm looks up (Resources.MainForm_InitializeView_*).
  /// </summary>
  internal static class CopyToolsMenuNames
  {
    #region Constants

    public const string ExtrasMenu = "E&xtras";

    public const string FileExitMenu = "fileGroupsMenu";

    public const string FileMenu = "&File";

    public const string LogContextMenu = "jobsContextMenu";

    public const string ProfilesContextMenu = "categoriesContextMenu";

    public const string ToolsTools = "&Tools";

    public const string TrayIconContextMenu = "trayContextMenu";

    public const string ViewToolBars = "&View";

    public const string ViewToolbarsToolbarMenu = "&Toolbars";

    #endregion
  }

  internal static class CustomIconNames
  {
    #region Constants

    // the text of the File > Groups menu (IMenu.AddMenu(name, text))
    public const string Exit = "&Groups";

    #endregion
  }

  internal static class CopyToolSettingsPageNames
  {
    #region Constants

    public const string Appearance = "Appearance";

    public const string Behavior = "Behavior";

    public const string CopyTools = "CopyTools";

    public const string FileSystemIcons = "File System Icons";

    #endregion
  }

  internal enum SchedulerState
  {
    None,

    Wait,

    Started
  }
}
