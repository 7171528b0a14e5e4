/*
 * Tracks which packages are enabled by storing one boolean per package under a "Packages" subkey
 * of the application's settings, keyed by the assembly's file name without its extension. Instance
 * methods pass their bound application to static overloads, so the same checks work without a
 * manager. Enumerating the manager builds the package list on the first call. A subclass can fill
 * that list through LoadCache; otherwise each assembly loaded in the current AppDomain that yields
 * package info is wrapped and added.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Cyotek.ApplicationServices.Properties;
using System.IO;

namespace Cyotek.ApplicationServices
{
  public abstract class PackageManager : IApplicationComponent, IEnumerable<IPackageInfo>
  {
    #region Constants

    private const string PackagesSubKeyName = "Packages";

    #endregion

    #region Fields

    private IApplication _application;

    /// <summary>
    /// Stays null until the first GetEnumerator call, and that null is what triggers LoadPackages.
    /// </summary>
    private IList<IPackageInfo> _packages;

    #endregion

    #region Constructors

    protected PackageManager(IApplication application)
    {
      if (application == null)
      {
        throw new ArgumentNullException(Resources.PackageManager_NullApplication);
      }

      this.Application = application;
    }
    #endregion

    #region Instance Properties

    public IApplication Application
    {
      get { return _application; }
      protected set { _application = value; }
    }

    protected IList<IPackageInfo> Packages
    {
      get { return _packages; }
      set { _packages = value; }
    }

    #endregion

    #region Interface Members

    #region IApplicationComponent

    IApplication IApplicationComponent.Application
    {
      get { return this.Application; }
      // Replaces the application set by the constructor, so later enable and disable calls read
      // and write that application's settings.
      set { this.Application = value; }
    }

    #endregion

    #region

    public void DisablePackage(Assembly packageAssembly)
    {
      SetPackageEnabled(this.Application, packageAssembly, false);
    }

    public void DisablePackage(string packageName)
    {
      SetPackageEnabled(this.Application, packageName, false);
    }

    public void EnablePackage(Assembly packageAssembly)
    {
      SetPackageEnabled(this.Application, packageAssembly, true);
    }

    public void EnablePackage(string packageName)
    {
      SetPackageEnabled(this.Application, packageName, true);
    }

    public bool IsPackageEnabled(Assembly packageAssembly)
    {
      string packageName;

      // The name comes from the assembly's Location, so "Plugins\Foo.dll" gives the key "Foo".
      packageName = GetPackageName(packageAssembly);

      return IsPackageEnabled(packageName);
    }

    public bool IsPackageEnabled(string packageName)
    {
      return IsPackageEnabled(this.Application, packageName);
    }
    #endregion

    #endregion

    #region IEnumerable<IPackageInfo> Members

    #region Methods

    public IEnumerator<IPackageInfo> GetEnumerator()
    {
      if (this.Packages == null)
      {
        // Loading happens only once, so later enumerations reuse the same list and do not see
        // assemblies loaded afterwards.
        this.LoadPackages();
      }

      return this.Packages.GetEnumerator();
    }

    #endregion

    #endregion

    #region IEnumerable Members

    #region Methods

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion

    #endregion

    #region Methods

    #region Static Methods

    public static void DisabledPackage(IApplication application, string packageName)
    {
      SetPackageEnabled(application, packageName, false);
    }

    public static void DisablePackage(IApplication application, Assembly packageAssembly)
    {
      SetPackageEnabled(application, packageAssembly, false);
    }

    public static void EnablePackage(IApplication application, Assembly packageAssembly)
    {
      SetPackageEnabled(application, packageAssembly, true);
    }

    public static void EnablePackage(IApplication application, string packageName)
    {
      SetPackageEnabled(application, packageName, true);
    }

    public static string GetPackageName(Assembly packageAssembly)
    {
      return GetPackageName(packageAssembly.Location);
    }

    /// <summary>
    /// Gets the name of the plugin.
    /// </summary>
    /// <param name="fileName">The file name.</param>
    /// <returns>System.String.</returns>
    public static string GetPackageName(string fileName)
    {
      // Only the directory and the last extension are removed, so "Foo.Plugin.dll" becomes
      // "Foo.Plugin".
      return Path.GetFileNameWithoutExtension(fileName);
    }

    public static bool IsPackageEnabled(IApplication application, Assembly packageAssembly)
    {
      string packageName;

      packageName = GetPackageName(packageAssembly);

      return IsPackageEnabled(application, packageName);
    }

    public static bool IsPackageEnabled(IApplication application, string packageName)
    {
      // The default of true means a package with no stored entry counts as enabled, and only an
      // explicit disable turns it off.
      return ((ISettingsKey)application.Settings.GetSubKey(PackagesSubKeyName)).GetBoolean(packageName, true);
    }

    private static void SetPackageEnabled(IApplication application, Assembly packageAssembly, bool enabled)
    {
      string packageName;

      packageName = GetPackageName(packageAssembly);

      SetPackageEnabled(application, packageName, enabled);
    }

    /// <summary>
    /// Writes to the same subkey and name that IsPackageEnabled reads, so the two stay in step.
    /// </summary>
    private static void SetPackageEnabled(IApplication application, string packageName, bool enabled)
    {
      ((ISettingsKey)application.Settings.GetSubKey(PackagesSubKeyName)).SaveSetting(packageName, enabled);
    }

    #endregion

    private void LoadPackages()
    {
      // The empty list is created before LoadCache runs, so an override can add entries to
      // Packages directly.
      this.Packages = new List<IPackageInfo>();

      if (!this.LoadCache())
      {
        Assembly[] assemblies;

        assemblies = AppDomain.CurrentDomain.GetAssemblies();

        for (int index = 0; index < assemblies.Length; index++)
        {
          Assembly assembly;
          IPackageInfo info;

          assembly = assemblies[index];
          // A null result means the assembly is not a package, so it is skipped.
          info = PackageInfo.GetPackageInfo(assembly);

          if (info != null)
          {
            // The enabled setting is not checked here, so disabled packages still appear when the
            // manager is enumerated.
            this.Packages.Add(new PackageInfo(assembly, info));
          }
        }
      }
    }

    /// <summary>
    /// The base version returns false, so the AppDomain scan always runs. An override that fills
    /// Packages and returns true skips the scan.
    /// </summary>
    protected virtual bool LoadCache()
    {
      return false;
    }

    #endregion
  }
}
