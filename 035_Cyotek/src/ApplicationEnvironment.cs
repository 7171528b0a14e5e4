using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Cyotek.Win32;

namespace Cyotek
{
  /// <summary>
  /// Provides access to common properties and methods defining an application environment.
  /// </summary>
  public static class ApplicationEnvironment
  {
    #region Fields

    /// <summary>The common settings folder</summary>
    private static string _commonSettingsFolder;

    /// <summary>The executable path</summary>
    private static readonly string _executablePath;

    /// <summary>The startup path</summary>
    private static readonly string _startupPath;

    /// <summary>The temporary folder</summary>
    private static string _temporaryFolder;

    /// <summary>The user settings folder</summary>
    private static string _userSettingsFolder;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes the <see cref="ApplicationEnvironment"/> class.
    /// </summary>
    static ApplicationEnvironment()
    {
      // Resolved once when the class is first touched, from the module handle of the running
      // process, so it names the process executable rather than this library.
      _executablePath = Path.GetFullPath(NativeMethods.GetModuleFileNameLongPath(new HandleRef(null, IntPtr.Zero)).ToString());
      _startupPath = Path.GetDirectoryName(_executablePath);
    }

    #endregion Constructors

    #region Properties

    /// <summary>Gets or sets the common settings folder.</summary>
    /// <value>The common settings folder.</value>
    public static string CommonSettingsFolder
    {
      get
      {
        // Null or empty means not yet set, so assigning null or an empty string makes the next
        // read rebuild the default.
        if (string.IsNullOrEmpty(_commonSettingsFolder))
        {
          // Takes the company from the entry assembly; unlike GetRelativePathFragment this does
          // not fall back when there is no entry assembly.
          _commonSettingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AssemblyHelpers.GetCompanyName(Assembly.GetEntryAssembly()), Resources.Paths_SettingsFolder);
        }

        return _commonSettingsFolder;
      }
      set
      {
        _commonSettingsFolder = value;
      }
    }

    /// <summary>Gets the full path of the application executable.</summary>
    /// <value>The full path of the application executable.</value>
    public static string ExecutablePath
    {
      get
      {
        return _executablePath;
      }
    }

    /// <summary>Gets the startup path of the application.</summary>
    /// <value>The startup path of the application.</value>
    public static string StartupPath
    {
      get
      {
        return _startupPath;
      }
    }

    /// <summary>Gets or sets the temporary folder.</summary>
    /// <value>The temporary folder.</value>
    public static string TemporaryFolder
    {
      get
      {
        if (string.IsNullOrEmpty(_temporaryFolder))
        {
          // The temporary folder is per product under the system temp path; nothing here creates
          // it on disk.
          _temporaryFolder = Path.Combine(Path.GetTempPath(), AssemblyHelpers.GetProductCode());
        }

        return _temporaryFolder;
      }
      set
      {
        _temporaryFolder = value;
      }
    }

    /// <summary>Gets or sets the user settings folder.</summary>
    /// <value>The user settings folder.</value>
    public static string UserSettingsFolder
    {
      get
      {
        if (string.IsNullOrEmpty(_userSettingsFolder))
        {
          // The user settings path includes the version, so each version number gets its own
          // settings folder.
          _userSettingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), GetRelativePathFragment(true));
        }

        return _userSettingsFolder;
      }
      set
      {
        _userSettingsFolder = value;
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Gets the relative path fragment, typically for use with the user and common settings folders.
    /// </summary>
    /// <param name="includeVersion">if set to <c>true</c> the product version should be part of the path fragment.</param>
    /// <returns>
    /// The relative path fragment.
    /// </returns>
    public static string GetRelativePathFragment(bool includeVersion)
    {
      string format;
      Assembly assembly;
      string applicationName;
      string company;
      int majorVersion;
      int minorVersion;

      // The format resource receives company, application name, major and minor version as
      // arguments 0 to 3.
      format = includeVersion ? Resources.Paths_SettingsPathFragment_Versioned : Resources.Paths_SettingsPathFragment;
      assembly = Assembly.GetEntryAssembly();

      if (assembly != null)
      {
        applicationName = AssemblyHelpers.GetProductName(assembly);
        company = AssemblyHelpers.GetCompanyName(assembly);
        majorVersion = assembly.GetName().Version.Major;
        // With assembly attributes the minor version is always zero, so only the major version
        // varies the path.
        minorVersion = 0;

        // With no product name, falls back to the file version resource, which can also set a
        // nonzero minor version.
        if (string.IsNullOrEmpty(applicationName))
        {
          string location;

          location = assembly.Location;

          if (!string.IsNullOrEmpty(location))
          {
            FileVersionInfo versionInfo;

            versionInfo = FileVersionInfo.GetVersionInfo(location);
            applicationName = versionInfo.Comments;
            company = versionInfo.CompanyName;
            majorVersion = versionInfo.ProductMajorPart;
            minorVersion = versionInfo.ProductMinorPart;
          }
        }
      }
      else
      {
        // Without an entry assembly, fixed names are used so callers still get a usable path.
        applicationName = "DLLHost";
        company = "Microsoft";
        majorVersion = 1;
        minorVersion = 0;
      }

      // Strips a leading company name from the product name to avoid repeating it; for example
      // company "Acme" and product "Acme Paint" give "Paint". The match is culture-sensitive and
      // case-sensitive.
      if (applicationName.StartsWith(company))
        applicationName = applicationName.Substring(company.Length).Trim();

      return string.Format(format, company, applicationName, majorVersion, minorVersion);
    }

    /// <summary>
    /// Sets the dll directory to point to the native libraries relative to the current executable.
    /// <para>This must be called at application startup before any native library is loaded.</para>
    /// </summary>
    /// <exception cref="Win32Exception">The library was unable to set the dll search directory. Check the inner exception for the actual error.</exception>
    public static void InstallNativeSearchDirectory()
    {
      // This overload uses the application-specific relative folder resources, while the basePath
      // overload uses the plain x86/x64 resources.
      InstallNativeSearchDirectory(_startupPath, Resources.Paths_ApplicationX86RelativePath, Resources.Paths_ApplicationX64RelativePath);
    }

    /// <summary>
    /// Sets the dll directory to point to the native libraries relative to the path specified.
    /// <para>This must be called at application startup before any native library is loaded.</para>
    /// </summary>
    /// <param name="basePath">The base search path.</param>
    /// <exception cref="Win32Exception">The library was unable to set the dll search directory. Check the inner exception for the actual error.</exception>
    public static void InstallNativeSearchDirectory(string basePath)
    {
      InstallNativeSearchDirectory(basePath, Resources.Paths_X86RelativePath, Resources.Paths_X64RelativePath);
    }

    /// <summary>
    /// Sets the dll directory to point to the native libraries relative to the current executable.
    /// <para>This must be called at application startup before any native library is loaded.</para>
    /// </summary>
    /// <param name="x86RelativePath">The relative path to the x86 native libraries.</param>
    /// <param name="x64RelativePath">The relative path to the x64 native libraries.</param>
    /// <exception cref="Win32Exception">The library was unable to set the dll search directory. Check the inner exception for the actual error.</exception>
    public static void InstallNativeSearchDirectory(string x86RelativePath, string x64RelativePath)
    {
      InstallNativeSearchDirectory(_startupPath, x86RelativePath, x64RelativePath);
    }

    /// <summary>
    /// Sets the dll directory to point to the native libraries relative to the path specified.
    /// <para>This must be called at application startup before any native library is loaded.</para>
    /// </summary>
    /// <param name="basePath">The base path from which to search.</param>
    /// <param name="x86RelativePath">The relative path to the x86 native libraries.</param>
    /// <param name="x64RelativePath">The relative path to the x64 native libraries.</param>
    /// <exception cref="Win32Exception">The library was unable to set the dll search directory. Check the inner exception for the actual error.</exception>
    public static void InstallNativeSearchDirectory(string basePath, string x86RelativePath, string x64RelativePath)
    {
      string search;

      // Picks by the bitness of the running process, not the operating system, so a 32-bit process
      // on 64-bit Windows gets the x86 folder.
      search = Environment.Is64BitProcess ? x64RelativePath : x86RelativePath;

      // SetDllDirectory replaces any earlier directory set, so only the last call takes effect.
      if (!NativeMethods.SetDllDirectory(Path.Combine(basePath, search)))
        throw new Win32Exception();
    }

    /// <summary>
    /// Resets the dll directory to the default used by Windows.
    /// </summary>
    /// <exception cref="Win32Exception">The library was unable to reset the dll search directory. Check the inner exception for the actual error.</exception>
    public static void ResetNativeSearchDirectory()
    {
      // Passing null restores the default DLL search order.
      if (!NativeMethods.SetDllDirectory(null))
        throw new Win32Exception();
    }

    #endregion Methods
  }
}
