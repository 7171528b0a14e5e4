/*
 * Starts the palette editor by setting the registry as the default settings store and handing
 * ServicesApplication the main form type, the startup mode, the settings object and a setup
 * callback. The callback runs in a fixed order: palette format assemblies and serializers first,
 * because the open and save filters come from SerializationManager. Then come the Options pages
 * and preset folders, then command and viewer registration, and the menus last.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.ResourceManager;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.ApplicationServices.Windows.Forms.Settings;
using Cyotek.ColorPaletteEditor.ApplicationServices;
using Cyotek.ColorPaletteEditor.ApplicationServices.Commands;
using Cyotek.ColorPaletteEditor.Serialization;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.ColorPaletteEditor.Client
{
  /// <summary>
  /// Entry point of the palette editor.
  /// </summary>
  internal static class Program
  {
    #region Methods

    /// <summary>
    /// Windows Forms dialogs and the clipboard need a single-threaded apartment.
    /// </summary>
    [STAThread]
    private static void Main()
    {
      SettingsKey.DefaultSettings = new RegistrySettingsKey();

      ServicesApplication.Initialize(typeof(MainForm), StartupMode.Standard, new PaletteEditorAppSettings(), () =>
      {
        ICommandManager commandManager;

        // the serializers are listed from the loaded assemblies, so the palette formats beside the
        // exe are loaded first
        foreach (string fileName in Directory.GetFiles(Application.StartupPath, "Cyotek.Drawing.PaletteFormat.*.dll"))
        {
          // LoadFrom throws for a file that is not a .NET assembly, so every file matching the
          // mask must be one.
          Assembly.LoadFrom(fileName);
        }

        SerializationManager.LoadSerializers();
        WrappedSerializer.LoadCustom(Application.StartupPath);

        // the pages of Tools > Options; add-ins add theirs when they load
        ServiceManager.Current.AddService(new UiSettingGroupPageCollection { SettingsPages.CreateGeneralPage(), SettingsPages.CreateAppearancePage(), SettingsPages.CreateNotificationPage(), SettingsPages.CreateProductFeedbackPage() });
        // User presets live under the per-user settings folder; the application's own presets sit
        // beside the exe.
        PresetManager.PresetPath = Path.Combine(ApplicationEnvironment.UserSettingsFolder, "Presets");
        PresetManager.ApplicationPresetPath = Path.Combine(Application.StartupPath, "Presets");

        commandManager = ServiceManager.Current.CommandManager;
        // DefaultOpenFilter is read here, so this line must stay after LoadSerializers.
        commandManager.Add(new OpenFileCommand("Open Palette", SerializationManager.DefaultOpenFilter, null));
        commandManager.RegisterAssembly(typeof(ExitCommand).Assembly);
        commandManager.RegisterAssembly(typeof(ListViewEditCommand).Assembly);
        commandManager.RegisterAssembly(typeof(PaletteCommand).Assembly);
        // The save commands below are found by type through the indexer, so their filters can only
        // be set once registration has run.
        commandManager.RegisterAssemblies();
        ((FileCommand)commandManager[typeof(SavePaletteCommand)]).Filter = SerializationManager.DefaultSaveFilter;
        ((FileCommand)commandManager[typeof(SavePaletteAsCommand)]).Filter = SerializationManager.DefaultSaveFilter;
        ((FileCommand)commandManager[typeof(SaveCopyAsCommand)]).Filter = SerializationManager.DefaultSaveFilter;
        ServiceManager.Current.ViewerManager.RegisterAssembly(typeof(IPaletteEditorApplication).Assembly);

        // the menus and tool bars look up commands by type, so they are built after registration
        MainForm.BuildMenus(ServiceManager.Current.Application, commandManager);
      });
    }

    #endregion
  }
}
