using System;
using System.IO;
using Cyotek;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;

[assembly: AssemblyProductCode("AppServicesFormsTests", "ASF")]

namespace AppServicesForms.Tests
{
  /// <summary>
  /// The services a generation A program starts with, set up once per process (ServiceManager allows one instance)
  /// the way ServicesApplication.Initialize and 001's start do, without running the main form.
  /// </summary>
  internal static class Shell
  {
    #region Fields

    private static readonly Lazy<ServiceManager> _services = new Lazy<ServiceManager>(Create);

    #endregion

    #region Properties

    public static ServiceManager Services => _services.Value;

    #endregion

    #region Methods

    private static ServiceManager Create()
    {
      ServiceManager services;
      CommandManager commandManager;
      CommandLine commandLine;

      SettingsKey.DefaultSettings = new IniSettingsKey(Path.Combine(Path.GetTempPath(), "AppServicesFormsTests-" + Guid.NewGuid().ToString("N") + ".ini"));

      // ServicesApplication.Initialize(StartupMode, AppSettings) reads the product code and version of the entry
      // assembly, which the test host does not have; its steps are done here with the test assembly instead.
      services = new ServiceManager(StartupMode.Silent);
      services.AddService(new AppSettings { CheckForUpdates = false });
      Session.Initialize(typeof(Shell).Assembly);

      commandLine = new CommandLine();
      commandLine.Parse(new[] { "/skipaddins", "/nofile" });
      services.AddService<ICommandLineParser>(commandLine);

      commandManager = new CommandManager();
      services.AddService<ICommandManager>(commandManager);
      commandManager.Add(new HelpContentsCommand(null, "http://127.0.0.1/help"));
      commandManager.RegisterAssembly(typeof(ExitCommand).Assembly);
      commandManager.RegisterAssembly(typeof(EditCommand).Assembly);

      services.AddService<IViewerManager>(new ViewerManager());
      services.AddService(new AddinManager());
      services.AddService<IThemeManager>(new ChromeThemeManager());

      // the main form is created and registered as the application last, as ServicesApplication does
      services.AddService<IApplication>(new TestForm());

      return services;
    }

    #endregion
  }
}
