/*
 * Builds the main menu and three named context menus from commands already held by the shared
 * command manager, looking each command up by its type. BuildMainMenu adds the File, Extras, View
 * and Tools menus, then the shared help menu, then calls AddContextMenus to register the log, tray
 * icon and profiles context menus in the application's context menu collection. Each private
 * helper receives a parent menu or the collection plus the command manager, and appends items and
 * separators in the order they are displayed. Program calls BuildMainMenu only after every command
 * has been added or registered, so these lookups can find them.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.CopyTools.Commands;
using Keys = System.Windows.Forms.Keys;

namespace Cyotek.CopyTools.Client
{
  /// <summary>
  /// Holds no state; every method reads the command manager and menus from ServiceManager.Current
  /// or receives them from its caller.
  /// </summary>
  internal static class MenuBuilder
  {
    #region Methods

    /// <summary>
    /// Fetches the command manager and context menu collection itself, so it can run on its own as
    /// well as from BuildMainMenu.
    /// </summary>
    public static void AddContextMenus()
    {
      ICommandManager commandManager;
      IMenuCollection menus;

      commandManager = ServiceManager.Current.CommandManager;
      menus = ServiceManager.Current.Application.ContextMenus;

      LogContextMenu(menus, commandManager);
      TrayIconContextMenu(menus, commandManager);
      ProfilesContextMenu(menus, commandManager);
    }

    public static void BuildMainMenu()
    {
      ICommandManager commandManager;
      IMenu mainMenu;

      commandManager = ServiceManager.Current.CommandManager;
      mainMenu = ServiceManager.Current.Application.MainMenu;

      // The four calls run in this order and each one adds a top-level menu to the main menu.
      FileMenu(mainMenu, commandManager);
      ExtrasMenu(mainMenu, commandManager);
      ViewMenu(mainMenu, commandManager);
      ToolsMenu(mainMenu, commandManager);

      // The help menu comes from the shared CommandBars helper instead of a local method.
      CommandBars.CreateHelpMenu();

      // Context menus are built as part of the main menu build, so one call from Program sets up
      // every menu.
      AddContextMenus();
    }

    /// <summary>
    /// The Extras menu puts each of its four commands in its own separated group.
    /// </summary>
    private static void ExtrasMenu(IMenu parent, ICommandManager commandManager)
    {
      IMenu extras;

      extras = parent.AddMenu(CopyToolsMenuNames.ExtrasMenu);
      extras.AddMenuItem(commandManager[typeof(DuplicateProfileCommand)]);
      extras.AddSeparator();
      extras.AddMenuItem(commandManager[typeof(ResetStatusProfileCommand)]);
      extras.AddSeparator();
      extras.AddMenuItem(commandManager[typeof(SetNextRunTimeCommand)]);
      extras.AddSeparator();
      extras.AddMenuItem(commandManager[typeof(EditSelectAllCommand)]);
    }

    private static void FileMenu(IMenu parent, ICommandManager commandManager)
    {
      IMenu file;
      IMenu exit;

      // Most File entries are profile commands also shown in the log context menu, so changes here
      // may need repeating there.
      file = parent.AddMenu(CopyToolsMenuNames.FileMenu);
      file.AddMenuItem(commandManager[typeof(NewProfileCommand)]);
      file.AddSeparator();
      file.AddMenuItem(commandManager[typeof(RunProfileCommand)]);
      file.AddMenuItem(commandManager[typeof(DeleteProfileCommand)]);
      file.AddMenuItem(commandManager[typeof(ListViewEditCommand)]);
      file.AddSeparator();
      file.AddMenuItem(commandManager[typeof(EditProfileCommand)]);
      file.AddSeparator();
      // Creates a submenu under the exit menu name with the Exit icon; the items that follow are
      // still added to file, because they are called on file and not on exit.
      exit = file.AddMenu(CopyToolsMenuNames.FileExitMenu, CustomIconNames.Exit);
      file.AddSeparator();
      file.AddMenuItem(commandManager[typeof(StopCopyCommand)]);
      file.AddMenuItem(commandManager[typeof(StopAllCopiesCommand)]);
      file.AddMenuItem(commandManager[typeof(SuspendToggleCommand)]);
      file.AddSeparator();
      file.AddMenuItem(commandManager[typeof(CopyToolsExitCommand)]);

      // Fills the exit submenu once File is complete, which works because exit keeps its own
      // reference to the submenu.
      GroupsContextMenu(exit, commandManager);
    }

    /// <summary>
    /// Shared by the File submenu and the profiles context menu, so both show the same group
    /// commands in the same order.
    /// </summary>
    private static void GroupsContextMenu(IMenu groups, ICommandManager commandManager)
    {
      groups.AddMenuItem(commandManager[typeof(RunAllProfilesInGroupCommand)]);
      groups.AddSeparator();
      groups.AddMenuItem(commandManager[typeof(NewProfileGroupCommand)]);
      groups.AddMenuItem(commandManager[typeof(RenameProfileGroup)]);
      groups.AddMenuItem(commandManager[typeof(DeleteProfileGroup)]);
    }

    /// <summary>
    /// Repeats the File menu's profile commands, then adds preview, log, scheduling, status reset,
    /// source and destination viewing, next run time and profile editing.
    /// </summary>
    private static void LogContextMenu(IMenuCollection menus, ICommandManager commandManager)
    {
      IMenu item;

      item = menus.Add(CopyToolsMenuNames.LogContextMenu);
      item.AddMenuItem(commandManager[typeof(NewProfileCommand)]);
      item.AddSeparator();
      item.AddMenuItem(commandManager[typeof(RunProfileCommand)]);
      item.AddMenuItem(commandManager[typeof(DeleteProfileCommand)]);
      item.AddMenuItem(commandManager[typeof(ListViewEditCommand)]);
      item.AddSeparator();
      item.AddMenuItem(commandManager[typeof(DuplicateProfileCommand)]);
      item.AddSeparator();
      item.AddMenuItem(commandManager[typeof(PreviewProfileCommand)]);
      item.AddSeparator();
      item.AddMenuItem(commandManager[typeof(ViewProfileLogCommand)]);
      item.AddSeparator();
      item.AddMenuItem(commandManager[typeof(ManualScheduleProfileCommand)]);
      item.AddMenuItem(commandManager[typeof(ResetStatusProfileCommand)]);
      item.AddSeparator();
      item.AddMenuItem(commandManager[typeof(ViewSourceFilesCommand)]);
      item.AddMenuItem(commandManager[typeof(ViewDestinationFiles)]);
      item.AddSeparator();
      item.AddMenuItem(commandManager[typeof(SetNextRunTimeCommand)]);
      item.AddSeparator();
      item.AddMenuItem(commandManager[typeof(EditProfileCommand)]);
    }

    private static void ProfilesContextMenu(IMenuCollection menus, ICommandManager commandManager)
    {
      // The profiles context menu holds only the group commands and is passed straight to the
      // shared builder.
      GroupsContextMenu(menus.Add(CopyToolsMenuNames.ProfilesContextMenu), commandManager);
    }

    private static void TrayIconContextMenu(IMenuCollection menus, ICommandManager commandManager)
    {
      IMenu item;

      item = menus.Add(CopyToolsMenuNames.TrayIconContextMenu);
      // Uses the longer overload with no shortcut key and no custom menu item, passing true as its
      // final argument; the other entries use the plain overload.
      item.AddMenuItem(commandManager[typeof(ShowCommand)], Keys.None, null, true);
      item.AddMenuItem(commandManager[typeof(ViewLogCommand)]);
      item.AddSeparator();
      item.AddMenuItem(commandManager[typeof(RunManualProfileCommand)]);
      item.AddSeparator();
      item.AddMenuItem(commandManager[typeof(NewProfileCommand)]);
      item.AddSeparator();
      item.AddMenuItem(commandManager[typeof(HelpContentsCommand)]);
      item.AddMenuItem(commandManager[typeof(HelpAboutCommand)]);
      item.AddSeparator();
      item.AddMenuItem(commandManager[typeof(SuspendToggleCommand)]);
      item.AddSeparator();
      item.AddMenuItem(commandManager[typeof(ExitCommand)]);
    }

    private static void ToolsMenu(IMenu tools, ICommandManager commandManager)
    {
      IMenu toolsMenu;
      toolsMenu = tools.AddMenu(CopyToolsMenuNames.ToolsTools);
      toolsMenu.AddMenuItem(commandManager[typeof(ExportProfilesCommand)]);
      toolsMenu.AddSeparator();
      toolsMenu.AddMenuItem(commandManager[typeof(PreviewProfileCommand)]);
      toolsMenu.AddSeparator();
      toolsMenu.AddMenuItem(commandManager[typeof(AddinManagerCommand)]);
      // This entry passes no command and supplies a custom menu item directly instead of looking
      // one up.
      toolsMenu.AddMenuItem(null, Keys.None, new ExternalToolCommandToolStripMenuItem());
      toolsMenu.AddMenuItem(commandManager[typeof(ExternalToolsConfigurationCommand)]);
      toolsMenu.AddSeparator();
      toolsMenu.AddMenuItem(commandManager[typeof(ToolsOptionsCommand)]);
    }

    private static void ViewMenu(IMenu view, ICommandManager commandManager)
    {
      IMenu layout;

      layout = view.AddMenu(CopyToolsMenuNames.ViewToolBars);
      // The toolbar submenu is created empty and nothing in this method fills it.
      layout.AddMenu(CopyToolsMenuNames.ViewToolbarsToolbarMenu);
      // The status bar command is added as a toggle item instead of a plain one.
      layout.AddToggleMenu(commandManager[typeof(StatusBarToggleCommand)]);
      layout.AddSeparator();
      // The theme command is shown through a custom menu item instead of the default one.
      layout.AddMenuItem(commandManager[typeof(ThemeCommand)], Keys.None, new ThemeCommandToolStripMenuItem());
      layout.AddSeparator();
      // These five layout commands were built in Program around the jobs list view, and this
      // lookup finds those instances.
      layout.AddMenuItem(commandManager[typeof(ListViewViewLargeIconsCommand)]);
      layout.AddMenuItem(commandManager[typeof(ListViewViewSmallIconsCommand)]);
      layout.AddMenuItem(commandManager[typeof(ListViewViewListCommand)]);
      layout.AddMenuItem(commandManager[typeof(ListViewViewDetailsCommand)]);
      layout.AddMenuItem(commandManager[typeof(ListViewViewTilesCommand)]);
      layout.AddSeparator();
      layout.AddMenuItem(commandManager[typeof(ViewLogCommand)]);
      layout.AddSeparator();
      layout.AddMenuItem(commandManager[typeof(ViewSourceFilesCommand)]);
      layout.AddMenuItem(commandManager[typeof(ViewDestinationFiles)]);
    }

    #endregion Methods
  }
}
