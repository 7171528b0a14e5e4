/*
 * The entry point selects registry-backed settings and starts the services application with
 * MainForm, the Standard and Command startup modes, the app settings and a setup callback. The
 * callback adds the plugin path, registers the hidden progress bar and the jobs list view
 * commands, registers command assemblies, and only then builds the menus and lays out the main
 * window, because MenuBuilder looks up commands that must already exist.
 */
using System;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.CopyTools.Client.Properties;
using Cyotek.CopyTools.Commands;
using Cyotek.Windows.Forms;
using ListView = Cyotek.Windows.Forms.ListView;

namespace Cyotek.CopyTools.Client
{
  internal static class Program
  {
    #region Methods

    [STAThread]
    // ReSharper disable once InconsistentNaming
    private static void Main()
    {
      StartupMode startupMode;

      // Set before Initialize, so settings read during startup come from the registry.
      SettingsKey.DefaultSettings = new RegistrySettingsKey();

      // Command: the commands are registered before the main form has its scheduler and profile set; they
      // hook those when the form initializes them (StartupMode.Form)
      startupMode = StartupMode.Standard | StartupMode.Command;
      ServicesApplication.Initialize(typeof(MainForm), startupMode, new CopyToolsAppSettings(), () =>
      {
        ICommandManager commandManager;
        ListView jobsListView;
        PluginManager.AddAssemblyPath("Plugins");
        commandManager = ServiceManager.Current.CommandManager;
        // Casts the application's main form, so this callback relies on MainForm already existing
        // when it runs.
        jobsListView = ((MainForm)ServiceManager.Current.Application.MainForm).JobsListView;
        // The progress bar command starts hidden.
        commandManager.Add(new ProgressBarCommand(Resources.ProgressLabel) { Visible = false });
        // These commands need the specific jobs list view instance, so they are built by hand
        // instead of being found by assembly registration.
        commandManager.Add(new ListViewEditCommand(jobsListView));
        commandManager.Add(new ListViewViewTilesCommand(jobsListView));
        commandManager.Add(new ListViewViewLargeIconsCommand(jobsListView));
        commandManager.Add(new ListViewViewSmallIconsCommand(jobsListView));
        commandManager.Add(new ListViewViewListCommand(jobsListView));
        commandManager.Add(new ListViewViewDetailsCommand(jobsListView));
        // Registers commands from the assemblies that define ExitCommand, EditCommand and
        // CopyToolsCommand, before the general RegisterAssemblies call.
        commandManager.RegisterAssembly(typeof(ExitCommand).Assembly);
        commandManager.RegisterAssembly(typeof(EditCommand).Assembly);
        commandManager.RegisterAssembly(typeof(CopyToolsCommand).Assembly);
        commandManager.RegisterAssemblies();
        // Runs after every registration above, since each menu entry is looked up by command type.
        MenuBuilder.BuildMainMenu();
        MainWindowLayout.InitializeMainWindow();
      });
    }

    #endregion Methods
  }
}
