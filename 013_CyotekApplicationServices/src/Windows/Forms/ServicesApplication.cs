/*
 * Starts up a Windows Forms application and builds its shared ServiceManager. Most public
 * Initialize overloads fill in defaults and funnel into the seven-argument overload. That overload
 * takes a named mutex keyed by the product code, optionally shows a splash screen, and calls the
 * two-argument Initialize for core setup: exception hooks, plugin paths, tracing and CEIP,
 * translations and help. It then registers commands, the recent-files list, arguments, managers,
 * the application object and the theme, and runs the main form. The product code is held in a
 * static field that both paths read, and it must be loaded before the mutex name or help URI is
 * used.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.ApplicationServices.Windows.Forms.Properties;
using Cyotek.ErrorVault.Client;
using Cyotek.ErrorVault.Client.Serialization;
using Cyotek.ExceptionHandler;
using Cyotek.Security;
using Cyotek.Web;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.IndirectUi.Commands;
using Cyotek.Win32;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public static partial class ServicesApplication
  {
    #region Static Fields

    /// <summary>
    /// Set by InitializeProductCode and used as the mutex name and to build help URIs; the core
    /// Initialize loads it only while it is still null.
    /// </summary>
    private static string _productCode;

    #endregion

    #region Public Methods

    /// <summary>
    /// Resolves the folder against the AppDomain base directory; a folder that does not exist is
    /// silently skipped.
    /// </summary>
    public static void AddAssemblyPath(string name, bool includeTopicLevelFolders)
    {
      AddAssemblyPath(AppDomain.CurrentDomain.BaseDirectory, name, includeTopicLevelFolders);
    }

    /// <summary>
    /// Reads EnableCeip from ServiceManager.Current, so it is only called once a manager with
    /// settings has been created, as InitializeTrace does.
    /// </summary>
    public static void ApplyCeipSettingsToJournal()
    {
      Cyotek.Session.UpdateSettings(ServiceManager.Current.Settings.EnableCeip);
    }

    public static void Initialize(Type formType)
    {
      Initialize(formType, StartupMode.AutoShow, null);
    }

    public static void Initialize(Type formType, Action initialization)
    {
      Initialize(formType, StartupMode.AutoShow, initialization);
    }

    public static void Initialize(Type formType, StartupMode startupMode, Action initialization)
    {
      Initialize(formType, startupMode, new AppSettings(), initialization);
    }

    public static void Initialize(Type formType, StartupMode startupMode, AppSettings settings, Action initialization)
    {
      // Uses the recent-files key stored in the library's own default settings.
      Initialize(formType, startupMode, settings, Properties.Settings.Default.RecentFilesKey, initialization);
    }

    public static void Initialize(Type formType, StartupMode startupMode, string recentFilesKey, Action initialization)
    {
      // Overloads without an explicit flag allow multiple instances.
      Initialize(formType, startupMode, new AppSettings(), recentFilesKey, true, initialization);
    }

    public static void Initialize(Type formType, StartupMode startupMode, AppSettings settings, string recentFilesKey, Action initialization)
    {
      Initialize(formType, startupMode, settings, recentFilesKey, true, initialization);
    }

    public static void Initialize<TForm, TSettings>(Action initialization)
      where TForm : Form
      where TSettings : AppSettings, new()
    {
      // A null recent-files key means no MRU list is created, and false makes a second GUI
      // instance exit.
      Initialize(typeof(TForm), StartupMode.AutoShow, new TSettings(), null, false, initialization);
    }

    public static void Initialize(Type formType, StartupMode startupMode, AppSettings settings, string recentFilesKey, bool allowMultipleInstances, Action initialization)
    {
      // Passing the form type as the application type makes the form itself the IApplication
      // service if it implements that interface.
      Initialize(formType, formType, startupMode, settings, recentFilesKey, allowMultipleInstances, initialization);
    }

    public static ServiceManager Initialize(StartupMode startupMode, AppSettings settings)
    {
      ServiceManager services;

      // NoGui is a bit flag, so masking tests it regardless of other flags; exception UI is
      // attached only when a GUI is expected.
      if ((startupMode & StartupMode.NoGui) != StartupMode.NoGui)
      {
        ExceptionManager.Attach();
      }

      // The full overload has already loaded the code, so it is loaded here only when this
      // overload is called directly.
      if (_productCode == null)
      {
        InitializeProductCode();
      }

      services = new ServiceManager(startupMode);

      services.AddService(settings);

      InitializePluginSearchPaths();
      // Runs after the settings service is added, because InitializeTrace reads
      // ServiceManager.Current.Settings and may show the CEIP dialog.
      InitializeTrace(startupMode);

      if ((startupMode & StartupMode.NoGui) != StartupMode.NoGui)
      {
        TranslationProvider.UserLanguagePath = GetUserLanguagePath();
      }

      // Translation failures are reported as non-fatal rather than stopping startup.
      Cyotek.TranslationProvider.Exception += TranslationProvider_Exception;
      TranslationProvider.Initialize(settings.Language);

      HelpSystem.HelpRequestResolver = OnRequestHelp;
      WindowsHelp.HelpUrl = CyotekUri.GetProductHelpUri(_productCode);

      return services;
    }

    public static void Initialize(Type applicationType, Type formType, StartupMode startupMode, AppSettings settings, string recentFilesKey, bool allowMultipleInstances, Action initialization)
    {
      string helpUrl;

      // Both calls come before any window, including the splash screen, is created;
      // SetCompatibleTextRenderingDefault throws once a window exists.
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);

      // Loaded unconditionally because the mutex name below depends on it.
      InitializeProductCode();

      using (Mutex mutex = new Mutex(false, _productCode))
      {
        ServiceManager services;
        Form mainForm;
        CommandManager commandManager;
        AddinManager addins;
        ViewerManager viewers;
        ICommandLineParser arguments;
        ThemeManager themeManager;
        string themeName;

        commandManager = null;
        addins = null;
        viewers = null;
        arguments = null;

        // WaitOne(0) does not block; it returns false when another process holds the mutex. For
        // example, a second GUI instance with allowMultipleInstances false shows the message and
        // exits with code 1, while NoGui runs continue either way.
        if (!mutex.WaitOne(0, false) && !allowMultipleInstances && (startupMode & StartupMode.NoGui) != StartupMode.NoGui)
        {
          MessageBox.Show(string.Format(Resources.ApplicationAlreadyRunningFormat, Application.ProductName), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          Environment.Exit(1);
        }

        // The splash screen is skipped on the first run.
        if (!settings.FirstRun && settings.ShowSplashScreen)
        {
          SplashScreen.Show();
        }

        services = Initialize(startupMode, settings);

        arguments = new CommandLine();
        arguments.Parse(CommandLineTokenizer.DefaultArguments);

        helpUrl = CyotekUri.GetProductHelpUri(_productCode);

        #region Commands

        commandManager = new CommandManager();
        // Command errors are turned into a user error dialog only in GUI mode; otherwise the
        // command manager's default behaviour applies.
        if ((startupMode & StartupMode.NoGui) != StartupMode.NoGui)
        {
          commandManager.CommandException += CommandManager_CommandException;
        }
        services.AddService<ICommandManager>(commandManager);

        commandManager.Add(new HelpContentsCommand(null, helpUrl));

        // The MRU list and its command exist only when a key is given; its size comes from the
        // settings.
        if (!string.IsNullOrEmpty(recentFilesKey))
        {
          MostRecentlyUsed mruList;

          mruList = new MostRecentlyUsed(recentFilesKey)
          {
            UpdateRecentDocuments = true,
            Maximum = settings.MaximumMruEntries
          };

          services.AddService(mruList);

          commandManager.Add(new RecentFilesCommand(mruList));
        }

        services.AddService(arguments);

        #endregion

        #region Managers

        viewers = new ViewerManager();

        services.AddService<IViewerManager>(viewers);

        addins = new AddinManager();
        if ((startupMode & StartupMode.NoGui) != StartupMode.NoGui)
        {
          addins.Exception += AddinManager_Exception;
        }
        services.AddService(addins);

        #endregion

        // A separate application type is created through its parameterless constructor and cast to
        // IApplication, so a type that does not implement it throws an InvalidCastException here.
        if (applicationType != null)
        {
          if (applicationType != formType)
          {
            IApplication application;

            application = (IApplication)Activator.CreateInstance(applicationType);

            services.AddService(application);
          }
        }

        // The form also needs a public parameterless constructor for Activator.CreateInstance.
        mainForm = (Form)Activator.CreateInstance(formType);
        if (applicationType == null || applicationType == formType)
        {
          if (mainForm is IApplication)
          {
            services.AddService((IApplication)mainForm);
          }
        }

        themeManager = new ChromeThemeManager();
        services.AddService<IThemeManager>(themeManager);
        themeName = settings.Theme;

        // An empty or unknown theme name leaves the theme manager's default active theme in place.
        if (!string.IsNullOrEmpty(themeName) && themeManager.TryGetValue(themeName, out ITheme theme))
        {
          themeManager.ActiveTheme = theme;
        }

        // The callback runs after every service is registered but before the message loop starts.
        initialization?.Invoke();

        // Without AutoShow the form is created but never run, and the method returns at once.
        if ((startupMode & StartupMode.AutoShow) == StartupMode.AutoShow)
        {
          Application.Run(mainForm);

          if ((startupMode & StartupMode.NoGui) != StartupMode.NoGui)
          {
            // After the main form closes, the session is saved with missing-transport errors
            // suppressed.
            Cyotek.Analytics.Client.Journal.Current.ThrowExceptionIfTransportAgentNotFound = false;
            Cyotek.Session.Save();
          }
        }

        // Keeps the mutex referenced until the message loop has ended, so the single-instance lock
        // lasts for the application's lifetime.
        GC.KeepAlive(mutex);
      }
    }

    public static void InstallNativeSearchDirectory()
    {
      string subPath;

      // IntPtr.Size is 8 in a 64-bit process, which selects the x64 native DLL folder under the
      // startup path.
      subPath = IntPtr.Size == 8 ? @"AnyCPU\freeimage\x64\" : @"AnyCPU\freeimage\x86\";
      if (!NativeMethods.SetDllDirectory(Path.Combine(Application.StartupPath, subPath)))
      {
        // Win32Exception with no arguments picks up the last Win32 error from SetDllDirectory.
        throw new Win32Exception();
      }
    }

    public static void PerformCertificatesCheck()
    {
      Assembly assembly;
      Assembly[] assemblies;

      assemblies = AppDomain.CurrentDomain.GetAssemblies();

      for (int i = 0; i < assemblies.Length; i++)
      {
        assembly = assemblies[i];

        // Only assemblies already loaded at call time and whose full name starts with "Cyotek."
        // are checked; the dialog is shown at most once, on the first failure.
        if (assembly.FullName.StartsWith("Cyotek.", StringComparison.OrdinalIgnoreCase))
        {
          if (!Certificate.IsGenuineCyotek(assembly))
          {
            Dialog.Run<AssemblyCertificateErrorDialog>();
            break;
          }
        }
      }
    }

    public static void ReportException(Exception ex, bool fatal)
    {
      VaultPacket packet;

      packet = new VaultPacketFactory().Create(ex);

      // The tag tells reports of crashes apart from recovered errors.
      packet.Tags.Add(fatal ? "Fatal" : "Non Fatal");

      // A new client is created for every report.
      CreateReportingService().Send(packet);
    }
    #endregion

    #region Private Methods

    private static void AddAssemblyPath(string startupPath, string name, bool includeTopicLevelFolders)
    {
      string combinedPath;

      combinedPath = Path.Combine(startupPath, name);

      if (Directory.Exists(combinedPath))
      {
        System.Diagnostics.Trace.WriteLine("Missing plugin directory already looked for in \"" + name + "\"");
        PluginManager.AddAssemblyPath(combinedPath, includeTopicLevelFolders);
      }
    }

    private static void CommandManager_CommandException(object sender, CommandExceptionEventArgs e)
    {
      // Marked as handled so the command manager does not rethrow, then shown to the user.
      e.ExceptionHandled = true;
      ExceptionManager.ProcessUserException(e.Exception, "Error", "An error occurred while attempting to execute the requested command");
    }

    private static ErrorVaultClient CreateReportingService()
    {
      return new ErrorVaultClient(new ErrorVaultConfiguration
      {
        AllowLocalReports = true,
        ServerUri = CyotekUri.GetErrorVaultSubmissionUri()
      });
    }

    private static string GetUserLanguagePath()
    {
      string startupPath;
      string relativePath;

      startupPath = Application.StartupPath;

      // Picks how far to climb from the build output folder. For example,
      // "C:\a\b\c\d\e\f\bin\Debug" climbs six levels to "C:\a\b\"; any other folder resolves to
      // the startup folder itself.
      if (startupPath.EndsWith(@"TestSupport\Bin\", StringComparison.OrdinalIgnoreCase) || startupPath.EndsWith(@"TestSupport\Bin", StringComparison.OrdinalIgnoreCase))
      {
        relativePath = @"\..\..\";
      }
      else if (startupPath.EndsWith(@"bin\Debug\", StringComparison.OrdinalIgnoreCase) ||
               startupPath.EndsWith(@"bin\Debug", StringComparison.OrdinalIgnoreCase) ||
               startupPath.EndsWith(@"bin\x64\Debug\", StringComparison.OrdinalIgnoreCase) ||
               startupPath.EndsWith(@"bin\x64\Debug", StringComparison.OrdinalIgnoreCase) ||
               startupPath.EndsWith(@"bin\Release", StringComparison.OrdinalIgnoreCase) ||
               startupPath.EndsWith(@"bin\Release\", StringComparison.OrdinalIgnoreCase))
      {
        relativePath = @"..\..\..\..\..\..\";
      }
      else
      {
        relativePath = @".\";
      }

      return Path.GetFullPath(Path.Combine(startupPath, relativePath));
    }

    private static void InitializePluginSearchPaths()
    {
      string startupPath;

      startupPath = AppDomain.CurrentDomain.BaseDirectory;

      // Only the addins folder is searched without its top-level subfolders.
      AddAssemblyPath(startupPath, "addins", false);
      AddAssemblyPath(startupPath, "viewers", true);
      AddAssemblyPath(startupPath, "Colourful", true);
      AddAssemblyPath(startupPath, "commands", true);

      // The resolver is installed after all search folders are registered.
      PluginManager.InitializeAssemblyResolver();
    }

    private static void InitializeProductCode()
    {
      string productCode;

      productCode = AssemblyHelpers.GetProductCode();

      // The field is assigned before validation, so an empty code stays stored when the exception
      // below is thrown.
      _productCode = productCode;

      if (string.IsNullOrEmpty(_productCode))
      {
        throw new ApplicationException("Cannot start the application without a Product Code");
      }
    }

    private static void InitializeTrace(StartupMode mode)
    {
      bool enableCeip;
      AppSettings settings;

      settings = ServiceManager.Current.Settings;

      // With the enableceip flag set, Session.Initialize receives false and the agreement dialog
      // below is skipped.
      enableCeip = new CommandLineTokenizer().IsFlagSet("enableceip");

      Session.Initialize(!enableCeip, _productCode);
      ApplyCeipSettingsToJournal();

      // The dialog appears only in AutoShow mode, without the flag, and only while the agreement
      // has not yet been shown.
      if ((mode & StartupMode.AutoShow) == StartupMode.AutoShow && !enableCeip && !settings.HasCeipAgreementBeenShown)
      {
        using (YouHelpUsDialog dialog = new YouHelpUsDialog(settings))
        {
          dialog.Run(null);
        }
      }
    }

    private static void AddinManager_Exception(object sender, PluginExceptionEventArgs<IAddin> e)
    {
      // Add-in load failures are marked as handled so the remaining add-ins can still load.
      e.ExceptionHandled = true;
      ExceptionManager.ProcessUserException(e.Exception, "Error", "An error occurred loading an addin");
    }

    private static void TranslationProvider_Exception(object sender, ExceptionEventArgs e)
    {
      ReportException(e.Exception, false);
    }
    #endregion
  }
}
