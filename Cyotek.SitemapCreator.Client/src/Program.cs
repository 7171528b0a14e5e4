/*
 * Starts the sitemap creator. The registry becomes the default settings store, then
 * ServicesApplication.Initialize is given MainForm and SitemapCreatorAppSettings together with a
 * callback. The callback adds the file and project commands, registers the command assemblies and
 * finally builds the menus.
 */
using System;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.SitemapCreator.ApplicationServices;
using Cyotek.SitemapCreator.Resources;
using Cyotek.Web.Crawler.Ui.Commands;

namespace Cyotek.SitemapCreator.Client
{
  /// <summary>
  /// Entry point of the sitemap creator.
  /// </summary>
  internal static class Program
  {
    #region Methods

    [STAThread]
    private static void Main()
    {
      // Set before Initialize so that settings loaded during startup come from the registry.
      SettingsKey.DefaultSettings = new RegistrySettingsKey();

      ServicesApplication.Initialize(typeof(MainForm), StartupMode.Standard, new SitemapCreatorAppSettings(), () =>
      {
        ICommandManager commandManager;

        commandManager = ServiceManager.Current.CommandManager;
        // The file commands are built by hand with the project's title, filter and extension. The
        // rest come from the registered assemblies.
        commandManager.Add(new NewFileCommand());
        commandManager.Add(new OpenFileCommand("Open Project", SitemapCreatorStrings.Filter, SitemapCreatorStrings.Extension));
        commandManager.Add(new SaveFileCommand("Save Project", SitemapCreatorStrings.Filter, SitemapCreatorStrings.Extension));
        commandManager.Add(new SaveFileAsCommand("Save Project As", SitemapCreatorStrings.Filter, SitemapCreatorStrings.Extension));
        commandManager.Add(new ProjectPropertiesCommand());
        commandManager.RegisterAssembly(typeof(ExitCommand).Assembly);
        commandManager.RegisterAssembly(typeof(ListViewEditCommand).Assembly);
        commandManager.RegisterAssembly(typeof(SitemapCreatorCommand).Assembly);
        commandManager.RegisterAssemblies();

        // the menus look up commands by type, so they are built after registration
        MainForm.BuildMenus(ServiceManager.Current.Application, commandManager);
      });
    }

    #endregion
  }
}
