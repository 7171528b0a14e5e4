/*
 * Builds the main window's command surfaces: one toolbar of command buttons and a set of status
 * bar labels. InitializeMainWindow fetches the command manager once and passes it to
 * RegisterToolbarCommands. Buttons are resolved from that manager by command type, and the
 * progress bar is resolved by resource name. The status labels take no commands, so
 * RegisterStatusCommands only needs the application's status bar.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.CopyTools.Client.Properties;
using Cyotek.CopyTools.Commands;
using Cyotek.CopyTools.Editors;

namespace Cyotek.CopyTools.Client
{
  internal static class MainWindowLayout
  {

    #region Static Methods

    public static void InitializeMainWindow()
    {
      ICommandManager commands;

      commands = Cyotek.ApplicationServices.ServiceManager.Current.CommandManager;

      // toolbars
      RegisterToolbarCommands(Cyotek.ApplicationServices.ServiceManager.Current.Application.Toolbars, commands);

      // status
      RegisterStatusCommands(Cyotek.ApplicationServices.ServiceManager.Current.Application.StatusBar);
    }

    private static void RegisterStatusCommands(IToolbar statusBar)
    {
      // InsertLabel at indexes 0 and 1 puts the index and last-error labels first, ahead of any
      // labels the bar already holds. AddLabel then appends the tasks and statistics labels at the
      // end, each with an initial status icon.
      statusBar.InsertLabel(0, Resources.Command_IndexLabel, string.Empty);
      statusBar.InsertLabel(1, Resources.Command_LastErrorLabel, string.Empty);

      statusBar.AddLabel(Resources.Command_TasksLabel, string.Empty, Icons.StatusWaiting);
      statusBar.AddLabel(Resources.Command_StatisticsLabel, string.Empty, Icons.StatusInactive);
    }

    private static void RegisterToolbarCommands(IToolbarCollection toolbars, ICommandManager commands)
    {
      IToolbar tools;

      // All buttons go on this single toolbar, and their order here is their on-screen order. The
      // separators split them into profile, view, copying, tools and status sections.
      tools = toolbars.Add(Resources.Command_ToolbarName);

      // profiles
      tools.AddButton(commands[typeof(NewProfileCommand)]);
      tools.AddSeparator();

      tools.AddButton(commands[typeof(DeleteProfileCommand)]);
      tools.AddButton(commands[typeof(EditProfileCommand)]);
      tools.AddSeparator();

      // view 
      tools.AddButton(commands[typeof(ListViewViewLargeIconsCommand)]);
      tools.AddButton(commands[typeof(ListViewViewSmallIconsCommand)]);
      tools.AddButton(commands[typeof(ListViewViewListCommand)]);
      tools.AddButton(commands[typeof(ListViewViewDetailsCommand)]);
      tools.AddButton(commands[typeof(ListViewViewTilesCommand)]);
      tools.AddSeparator();

      // copying
      tools.AddButton(commands[typeof(RunProfileCommand)]);
      tools.AddButton(commands[typeof(PreviewProfileCommand)]);
      tools.AddSeparator();

      // tools
      tools.AddButton(commands[typeof(ViewLogCommand)]);
      tools.AddSeparator();

      // status
      tools.AddProgressBar((IProgressBarCommand)commands[Resources.Command_ProgressBarName], 100);
      tools.AddButton(commands[typeof(StopCopyCommand)]);
      tools.AddButton(commands[typeof(StopAllCopiesCommand)]);
    }

    #endregion
  }
}
