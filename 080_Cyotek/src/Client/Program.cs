using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.Web.Crawler.Ui.Settings;
using Cyotek.Web.Crawler.Ui.Commands;
using Cyotek.Web.Crawler.Ui.Viewers;
using Cyotek.WebCopy.ApplicationServices.Commands;

namespace Cyotek.WebCopy.Client
{
  /// <summary>
  /// Entry point of WebCopy.
  /// </summary>
  internal static class Program
  {
    #region Constants

    private const string ProjectFilter = "WebCopy Projects (*.cwp)|*.cwp|All Files (*.*)|*.*";

    #endregion

    #region Methods

    [STAThread]
    private static void Main()
    {
      // Set before Initialize so that settings loaded during startup come from the registry.
      SettingsKey.DefaultSettings = new RegistrySettingsKey();

      ServicesApplication.Initialize(typeof(MainForm), StartupMode.Standard, new CrawlerAppSettings(), () =>
      {
        ICommandManager commandManager;

        // this exe's own [AutoLoad] commands are found by RegisterAssemblies (entry assembly)
        commandManager = ServiceManager.Current.CommandManager;
        // the New Project Wizard keeps the Ctrl+N of its command
        commandManager.Add(new NewFileCommand { ShortcutKeys = Keys.None });
        commandManager.Add(new OpenFileCommand("Open Project", ProjectFilter, "cwp"));
        commandManager.Add(new SaveFileCommand("Save Project", ProjectFilter, "cwp"));
        commandManager.Add(new SaveFileAsCommand("Save Project As", ProjectFilter, "cwp"));
        commandManager.RegisterAssembly(typeof(ExitCommand).Assembly);
        commandManager.RegisterAssembly(typeof(ListViewEditCommand).Assembly);
        commandManager.RegisterAssembly(typeof(ClearLinkMapCommand).Assembly);
        commandManager.RegisterAssembly(typeof(AutoScrollToggleCommand).Assembly);
        commandManager.RegisterAssemblies();
        ServiceManager.Current.ViewerManager.Add(new CrawlResultsViewer());
        ServiceManager.Current.ViewerManager.Add(new SiteBrowserViewer());

        // the menus look up commands by type, so they are built after registration (and before the
        // add-ins load, as they add to the Map menu and tool bar)
        MainForm.BuildMenus(ServiceManager.Current.Application, commandManager);
      });
    }

    #endregion
  }
}
