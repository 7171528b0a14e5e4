using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.ApplicationServices.Windows.Forms.Settings;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Spriter.Ui.Commands;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.Spriter.Client
{
  /// <summary>
  /// Entry point of the Spriter GUI; a project file named on the command line is opened once the window shows.
  /// </summary>
  public static class Program
  {
    #region Methods

    /// <summary>
    /// Sets up what the services of ServicesApplication do not hold: effects, add-in settings pages, commands,
    /// viewers, menus and tool bars.
    /// </summary>
    public static void Initialize()
    {
      ICommandManager commandManager;

      // the effect plug-ins sit beside the exe
      EffectsManager.All.Load(Application.StartupPath);

      // the pages of Tools > Options; add-ins (loaded when the form initializes) add their settings pages here
      ServiceManager.Current.AddService(new UiSettingGroupPageCollection
                                        {
                                          SettingsPages.CreateGeneralPage(),
                                          SettingsPages.CreateAppearancePage(),
                                          SettingsPages.CreateNotificationPage(),
                                          SettingsPages.CreateProductFeedbackPage(),
                                          CreateImagesPage()
                                        });

      commandManager = ServiceManager.Current.CommandManager;
      commandManager.Add(new NewFileCommand());
      commandManager.Add(new OpenFileCommand("Open Project", MainForm.ProjectFilter, MainForm.ProjectExtension));
      commandManager.Add(new SaveFileCommand("Save Project", MainForm.ProjectFilter, MainForm.ProjectExtension));
      commandManager.Add(new SaveFileAsCommand("Save Project As", MainForm.ProjectFilter, MainForm.ProjectExtension));
      commandManager.RegisterAssembly(typeof(ExitCommand).Assembly);
      commandManager.RegisterAssembly(typeof(ListViewEditCommand).Assembly);
      commandManager.RegisterAssembly(typeof(ExportCommand).Assembly);
      ServiceManager.Current.ViewerManager.RegisterAssembly(typeof(ExportCommand).Assembly);

      // the menus and tool bars look up commands by type, so they are built after registration
      MainForm.BuildMenus(ServiceManager.Current.Application, commandManager);
    }

    /// <summary>
    /// The image masks that Add Images from Folder looks for.
    /// </summary>
    private static UiSettingGroupPage CreateImagesPage()
    {
      SpriterAppSettings settings;

      settings = (SpriterAppSettings)ServiceManager.Current.Settings;

      return new UiSettingGroupPage("Images")
             {
               Groups = new UiSettingGroupCollection
                        {
                          new UiSettingGroup("Images", "Images")
                          {
                            Settings = new UiSettingCollection
                                       {
                                         new StringUiSetting
                                         {
                                           Text = "Image &masks:",
                                           HintText = "Separate masks with semicolons, for example *.png;*.gif",
                                           Value = settings.ImageMasks,
                                           SaveSettingAction = setting => settings.ImageMasks = ((StringUiSetting)setting).Value
                                         }
                                       }
                          }
                        }
             };
    }

    [STAThread]
    private static void Main()
    {
      // Set before Initialize so that settings loaded during startup come from the registry.
      SettingsKey.DefaultSettings = new RegistrySettingsKey();

      ServicesApplication.Initialize(typeof(MainForm), StartupMode.Standard, new SpriterAppSettings(), Initialize);
    }

    #endregion
  }
}
