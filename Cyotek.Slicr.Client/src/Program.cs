using System;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.ApplicationServices.Windows.Forms.Settings;
using Cyotek.Slicr.ApplicationServices;
using Cyotek.Slicr.ApplicationServices.Commands;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.Slicr.Client
{
  /// <summary>
  /// Entry point of Slicr.
  /// </summary>
  internal static class Program
  {
    #region Methods

    [STAThread]
    private static void Main()
    {
      // Set before Initialize so that settings loaded during startup come from the registry.
      SettingsKey.DefaultSettings = new RegistrySettingsKey();

      ServicesApplication.Initialize(typeof(MainForm), StartupMode.Standard, new SlicrAppSettings(), () =>
      {
        ICommandManager commandManager;

        // the pages of Tools > Options; add-ins add theirs when they load
        ServiceManager.Current.AddService(new UiSettingGroupPageCollection { SettingsPages.CreateGeneralPage(), SettingsPages.CreateAppearancePage(), SettingsPages.CreateNotificationPage(), SettingsPages.CreateProductFeedbackPage() });

        commandManager = ServiceManager.Current.CommandManager;
        commandManager.Add(new OpenFileCommand("Open Project", SlicrStrings.Filter, SlicrStrings.CompressedExtension));
        commandManager.Add(new SaveFileCommand("Save Project", SlicrStrings.Filter, SlicrStrings.CompressedExtension));
        commandManager.Add(new SaveFileAsCommand("Save Project As", SlicrStrings.Filter, SlicrStrings.CompressedExtension));
        commandManager.RegisterAssembly(typeof(ExitCommand).Assembly);
        commandManager.RegisterAssembly(typeof(ListViewEditCommand).Assembly);
        commandManager.RegisterAssembly(typeof(SlicrCommand).Assembly);
        commandManager.RegisterAssemblies();
        ServiceManager.Current.ViewerManager.RegisterAssembly(typeof(ISlicrApplication).Assembly);

        // the menus look up commands by type, so they are built after registration (and before the
        // add-ins load, as the import add-in adds to the File menu)
        MainForm.BuildMenus(ServiceManager.Current.Application, commandManager);
      });
    }

    #endregion
  }
}
