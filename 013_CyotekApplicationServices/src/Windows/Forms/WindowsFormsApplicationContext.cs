/*
 * Starts a Windows Forms application as a single instance. The first process sets up visual
 * styles, a splash screen, exception handling, cache mode, assembly search paths and packages. It
 * builds the application through its (StartupMode, TypeInjector) constructor, runs the main window
 * and disposes the application at exit. A later process instead focuses the running one and
 * forwards its command-line arguments to it.
 */
using System;
using System.Reflection;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class WindowsFormsApplicationContext<TApplication> : ApplicationContext where TApplication : WindowsFormsApplication
  {
    #region Public Methods

    public void Run()
    {
      this.Run(new WindowsFormsApplicationCreateParams());
    }

    public void Run(WindowsFormsApplicationCreateParams createParams)
    {
      string appName;
      SingleInstanceManager manager;
      bool isFirstInstance;

      appName = AssemblyHelpers.GetProductCode();
      // The instance key joins the product code with only the major version, so builds sharing a
      // major version share one instance while different major versions can run side by side.
      manager = new SingleInstanceManager(appName + AssemblyHelpers.GetProductVersion().Major);
      isFirstInstance = manager.IsFirstInstance;

      if (isFirstInstance)
      {
        System.Windows.Forms.Application.EnableVisualStyles();
        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

        SplashScreen.Show();
        if ((createParams.StartupMode & StartupMode.NoExceptionHandler) == 0)
        {
          global::Cyotek.ExceptionHandler.ExceptionManager.Attach();
        }

        // The application is built by reflection, so TApplication must declare a public
        // constructor taking exactly a StartupMode and a TypeInjector, or startup ends with
        // MissingMethodException.
        ConstructorInfo constructorInfo = typeof(TApplication).GetConstructor(new[] { typeof(StartupMode), typeof(TypeInjector) });

        if (constructorInfo == null)
        {
          throw new MissingMethodException(StringResourceLoader.LookupString(7286));
        }

        if (createParams.UsePlatformDirectories)
        {
          ApplicationEnvironment.InstallNativeSearchDirectory();
        }

        TypeInjector typeInjector = createParams.TypeInjector ?? new TypeInjector();
        // Cache mode is set from the arguments before the application is constructed.
        this.ConfigureBehaviour(createParams);
        TApplication application = (TApplication)constructorInfo.Invoke(new object[] { createParams.StartupMode, typeInjector });
        // Menus and windows read their texts from the language file of the chosen language.
        TranslationProvider.Initialize(application.Settings.Language);

        try
        {
          this.AddAssemblyPaths(createParams.SearchPaths);
          this.LoadPackages(application, createParams);
          createParams = null;

          application.Window.SingleInstanceManager = manager;
          Session.Initialize(application);

          this.OnInitialized(application);
          // Run blocks until the main window closes, and the finally block then disposes the
          // application even if startup or the message loop throws.
          System.Windows.Forms.Application.Run(application.Window);
        }
        finally
        {
          application?.Dispose();
        }
      }
      else
      {
        this.NotifyFirstInstance(manager, createParams.Arguments);
      }
    }

    #endregion

    #region Instance Methods

    private void AddAssemblyPaths(string[] paths)
    {
      if (paths != null)
      {
        foreach (string path in paths)
        {
          this.AddAssemblyPath(path);
        }
      }
    }

    private void ConfigureBehaviour(WindowsFormsApplicationCreateParams createParams)
    {
      CommandLineTokenizer commandLineTokenizer;

      commandLineTokenizer = new CommandLineTokenizer(createParams.Arguments);

      // Offline wins: when both flags are given, refresh mode is never set, and with neither flag
      // the mode is left unchanged.
      if (commandLineTokenizer.IsFlagSet("offline"))
      {
        ApplicationCache.Mode = ApplicationCacheMode.Offline;
      }
      else if (commandLineTokenizer.IsFlagSet(StringResourceLoader.LookupString(7414)))
      {
        ApplicationCache.Mode = ApplicationCacheMode.Refresh;
      }
    }

    private void LoadPackages(TApplication application, WindowsFormsApplicationCreateParams createParams)
    {
      using (PackageLoader packageLoader = new PackageLoader(application, createParams.DefaultPackages, typeof(TApplication).Assembly))
      {
        if (createParams.SupportsPackages)
        {
          packageLoader.UpdateCache();
        }

        // Package files become assembly search paths before components are registered; the cache
        // is updated first only when packages are supported.
        this.AddAssemblyPaths(packageLoader.PackageFiles);
        packageLoader.RegisterComponents();
      }
    }

    private void NotifyFirstInstance(SingleInstanceManager manager, string[] arguments)
    {
      manager.FocusFirstInstance();

      // Each argument is sent as its own message, in command-line order.
      foreach (string arg in arguments)
      {
        // pass each argument on to the running instance
        manager.SendInstanceMessage(arg, 30);
      }

      manager.Dispose();
    }

    #endregion
  }
}
