/*
 * Finds, loads and registers package assemblies for the host application. The constructor seeds a
 * set with the given assemblies, this library's assembly and the hosting assembly. UpdateCache
 * takes the newest write time of the Addons, Plugins and Extensions folders and passes it, with
 * LoadCache as a callback, to ApplicationCache. When a refresh is needed, RegisterPackages scans
 * those folders in a temporary AppDomain, loads each enabled package and rewrites the cache.
 * RegisterComponents then lets each configuration registry either load its own cache or scan every
 * collected assembly. Failures are written to the application's error log rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Cyotek.Data.Nbt;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  internal sealed class PackageLoader : IDisposable
  {
    /// <summary>
    /// Kept as a set so an assembly that is both supplied and found by scanning is held only once.
    /// </summary>
    private HashSet<Assembly> _assemblies;

    /// <summary>
    /// Holds folder names, not full paths, added without duplicates by UpdateCache and exposed
    /// through PackageFiles.
    /// </summary>
    private List<string> _loadedPackageFileNames;

    #region Instance Fields

    private readonly IApplication _application;

    private string _cacheFileName;

    #endregion

    #region Constructors

    public PackageLoader(IApplication application, IEnumerable<Assembly> items, Assembly hostingAssembly)
    {
      _application = application;

      // The initializer adds this library's assembly and the hosting assembly after the supplied
      // items; the set drops either one if it is already present.
      _assemblies = new HashSet<Assembly>(items)
      {
        this.GetType().Assembly,
        hostingAssembly
      };

      _loadedPackageFileNames = new List<string>();
    }

    #endregion

    #region  Properties

    public IApplication HostApplication
    {
      get { return _application; }
    }

    public string CacheFileName
    {
      get { return _cacheFileName; }
      set { _cacheFileName = value; }
    }

    public Assembly[] LoadedAssemblies
    {
      get { return _assemblies.ToArray(); }
    }

    public string[] PackageFiles
    {
      get { return _loadedPackageFileNames.ToArray(); }
    }

    #endregion

    #region Methods

    public void UpdateCache()
    {
      // Any failure, including one from the scan, is logged with its base exception message and
      // swallowed, so the caller continues with the assemblies already in the set.
      try
      {
        string root;
        List<string> packagePaths;
        DateTime latestWriteTime;

        root = AppDomain.CurrentDomain.BaseDirectory;
        packagePaths = new List<string>
        {
          "Addons",
          "Plugins",
          "Extensions"
        };

        CacheFileName = ApplicationCache.GetCacheFileName(this.HostApplication, "Packages");

        // check the last write time for all the subfolders which may contain plugins/addons
        // normally if a new plugin is installed then the Extensions folder will have a new
        // timestamp, so we can use that as a check without having to scan all the files it    
        // contains, which can become extremely slow over a network and with many files
        latestWriteTime = DateTime.MinValue;

        // Folders that don't exist are skipped; if none exist, latestWriteTime stays
        // DateTime.MinValue.
        foreach (string packagePath in packagePaths)
        {
          DirectoryInfo directory;

          // The folder name is recorded even when the folder doesn't exist.
          this.EnsureFilenameAdded(packagePath);

          directory = new DirectoryInfo(Path.Combine(root, packagePath));

          if (directory.Exists)
          {
            if (directory.LastWriteTimeUtc > latestWriteTime)
            {
              latestWriteTime = directory.LastWriteTimeUtc;
            }
          }
        }

        // LoadCache is handed over as a callback; when a refresh is reported, the folders are
        // rescanned and the cache is written again.
        if (ApplicationCache.ShouldCacheBeRefreshed(CacheFileName, latestWriteTime, this.LoadCache))
        {
          this.HostApplication.SetStatusMessage("Scanning packages");

          this.RegisterPackages(packagePaths.ToArray());
        }
      }
      catch (Exception ex)
      {
        ApplicationSupport.WriteErrorLog(this.HostApplication, string.Format("Configuration Loading: {0}", ex.GetBaseException().Message));
      }
    }

    public void RegisterComponents()
    {
      IApplicationConfiguration configuration;
      Assembly[] items;

      // Every registry receives the same snapshot of the set.
      items = _assemblies.ToArray();
      configuration = this.HostApplication.Configuration;

      // The name argument only appears in the status message shown while that registry scans.
      RegisterPackages(configuration.ExtensionRegistry, items, "Extension");
      RegisterPackages(configuration.CommandRegistry, items, "Command");
      RegisterPackages(configuration.DocumentRegistry, items, "Document");
      RegisterPackages(configuration.WindowRegistry, items, "Window");
      RegisterPackages(configuration.FileTypeRegistry, items, "File type");

      this.HostApplication.SetStatusMessage("Loading extensions");
    }

    private void EnsureFilenameAdded(string fileName)
    {
      if (!_loadedPackageFileNames.Contains(fileName))
      {
        _loadedPackageFileNames.Add(fileName);
      }
    }

    private void RegisterPackages(string[] searchPaths)
    {
      List<string> fileNames = default(List<string>);
      AppDomain domain = null;

      try
      {
        // due to a .NET caching issue locking dlls, we need to scan
        // the packages from a different AppDomain
        domain = AppDomain.CreateDomain(".NET package caching");

        // extract the package names from the other domain
        domain.DoCallBack(new PackageFinder
        {
          SearchPaths = searchPaths
        }.FindPackages);
        // If DoCallBack throws, the finally block still unloads the domain and the exception
        // reaches UpdateCache's handler.
        fileNames = (List<string>)domain.GetData("$packages$");
      }
      finally
      {
        // get rid of the app domain
        if (domain != null)
        {
          AppDomain.Unload(domain);
        }
      }

      if (fileNames != null && fileNames.Count != 0)
      {
        foreach (string fileName in fileNames)
        {
          try
          {
            string packageName;

            // The package name is the file name without its extension, e.g. "Plugins\Foo.dll"
            // gives "Foo"; that name is checked against the enabled state.
            packageName = Path.GetFileNameWithoutExtension(fileName);

            // don't load it if the user has disabled the package
            if (PackageManager.IsPackageEnabled(this.HostApplication, packageName))
            {
              Assembly assembly;

              assembly = Assembly.LoadFrom(fileName);

              if (assembly != null)
              {
                // An assembly that is already in the set is skipped, whether it came from the
                // constructor or an earlier load.
                if (_assemblies.Contains(assembly))
                {
                  // this package is already loaded
                  continue;
                }

                PackageManager.EnablePackage(this.HostApplication, packageName);
                _assemblies.Add(assembly);
              }
            }
          }
          catch (Exception ex)
          {
            // A file that fails is logged, and the loop moves on to the next one.
            ApplicationSupport.WriteErrorLog(this.HostApplication, string.Format("Package Load: {0}", ex.GetBaseException().Message));
          }
        }
      }

      // Runs even when nothing new was found, and writes a record for every assembly in the set,
      // including those supplied to the constructor, using SaveAssembly for the fields and
      // GetItemKey for the key.
      ApplicationCache.SaveCache(this.HostApplication, this.CacheFileName, _assemblies, this.SaveAssembly, this.GetItemKey);
    }

    private string GetItemKey(Assembly item)
    {
      return PackageManager.GetPackageName(item);
    }

    private bool LoadCache()
    {
      return ApplicationCache.LoadCache(this.HostApplication, this.CacheFileName, _assemblies, this.LoadAssembly, new Assembly[0]);
    }

    private Assembly LoadAssembly(TagCompound record)
    {
      const string fileNameKey = "FileName";
      string packageFileName;

      // SaveAssembly stored this name relative to StartupPath, so it is made absolute again before
      // loading.
      packageFileName = record.GetStringValue(fileNameKey);

      if (PackageManager.IsPackageEnabled(this.HostApplication, PackageManager.GetPackageName(packageFileName)))
      {
        return Assembly.LoadFrom(Cyotek.IO.Path.GetAbsoluteFileName(this.HostApplication.StartupPath, packageFileName));
      } 

      // A disabled package yields null instead of an assembly.
      return null;
    }

    private void RegisterPackages(IComponentRegistry registry, Assembly[] items, string name)
    {
      // Scanning happens only when the registry's own cache isn't used. Each assembly's failure is
      // logged on its own, so one bad package doesn't stop the others.
      if (!registry.LoadCache(items))
      {
        this.HostApplication.SetStatusMessage(string.Format("Scanning {0} packages", name));

        foreach (Assembly item in items)
        {
          try
          {
            registry.RegisterAssembly(item);
          }
          catch (Exception ex)
          {
            ApplicationSupport.WriteErrorLog(((IApplicationComponent)registry).Application, string.Format("Registration attempt: {0} error message {1}", item.FullName, ex.GetBaseException().Message));
          }
        }

        // Saved after every assembly has been tried, including those that failed.
        registry.SaveCache();
      }
    }

    private void SaveAssembly(TagCompound record, Assembly packageAssembly)
    {
      const string fileNameKey = "FileName";
      const string assemblyNameKey = "AssemblyName";
      const string nameKey = "Name";
      const string descriptionKey = "Description";
      const string versionKey = "Version";
      const string imageKey = "Image";
      const string authorKey = "Author";
      const string copyrightKey = "Copyright";
      const string websiteUriKey = "WebsiteUri";
      TagDictionary dictionary;

      // If this is null, the record holds only the assembly name and the relative file name.
      var packageInfo = PackageInfo.GetPackageInfo(packageAssembly);
      

      dictionary = record.Value;
      dictionary.Add(assemblyNameKey, packageAssembly.FullName);
      dictionary.Add(fileNameKey, Cyotek.IO.Path.GetRelativeFileName(this.HostApplication.StartupPath, packageAssembly.Location));
      if (packageInfo != null)
      {
        if (packageInfo is PackageInfoAttribute)
        {
          // An attribute result is wrapped in a PackageInfo built from the assembly and that
          // attribute before its values are read.
          packageInfo = new PackageInfo(packageAssembly, packageInfo);
        }
        dictionary.Add(authorKey, packageInfo.Author);
        dictionary.Add(copyrightKey, packageInfo.Copyright);
        dictionary.Add(descriptionKey, packageInfo.Description);
        dictionary.Add(nameKey, packageInfo.DisplayName);
        dictionary.Add(imageKey, ServiceHelpers.GetImageData(packageInfo.Image));
        dictionary.Add(versionKey, packageInfo.Version.ToString());
        // A package without a website is stored as an empty string.
        dictionary.Add(websiteUriKey, packageInfo.WebsiteUri?.OriginalString ?? string.Empty);
      }
    }

    public void Dispose()
    {
      // Only drops the references; assemblies already loaded stay in the current AppDomain.
      _assemblies = null;
      _loadedPackageFileNames = null;
    }

    #endregion
  }
}
