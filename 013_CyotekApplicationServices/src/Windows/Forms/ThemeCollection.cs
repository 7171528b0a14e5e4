/*
 * Finds theme types in plugin assemblies, caches each theme's name with its assembly-qualified
 * type name, and creates theme instances on request. The first enumeration calls RebuildList,
 * which either keeps what the cache supplies or scans DLLs inside a temporary AppDomain and saves
 * the result. Contains and GetTheme both enumerate the collection, so the first lookup pays for
 * loading. GetTheme resolves the stored type name with a short-lived AssemblyResolve hook that
 * probes lib\themes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using Cyotek.Collections;
using Cyotek.Data.Nbt;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  #region Classes

  [Serializable]
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  public sealed class ThemeCollection : IEnumerable<Pair<string, string>>, IApplicationComponent
  {
    #region Fields

    /// <summary>
    /// Item1 is the theme's display name and Item2 its assembly-qualified type name.
    /// </summary>
    private readonly IList<Pair<string, string>> _themeTypes;

    [NonSerialized]
    private IApplication _application;

    private bool _loaded;

    /// <summary>
    /// Holds a value only while RebuildList runs, because LoadFromCache reads the path through the
    /// property.
    /// </summary>
    private string _cacheFileName;

    #endregion

    #region Constructors

    public ThemeCollection(IApplication application)
    {
      this.Application = application;
      _themeTypes = new List<Pair<string, string>>();
    }

    #endregion

    #region Public Properties

    public IApplication Application
    {
      get
      {
        return _application;
      }
      private set { _application = value; }
    }

    #endregion

    #region Private Properties

    private string CacheFileName
    {
      get { return _cacheFileName; }
      set { _cacheFileName = value; }
    }

    #endregion

    #region Public Methods

    public bool Contains(string name)
    {
      bool result;

      result = false;

      foreach (Pair<string, string> type in this)
      {
        // compare against name or AssemblyQualifiedTypeName, since both should be unique

        if (string.Equals(type.Item1, name, StringComparison.OrdinalIgnoreCase) || string.Equals(type.Item2, name, StringComparison.OrdinalIgnoreCase))
        {
          result = true;
          break;
        }
      }

      return result;
    }

    public ITheme GetTheme(string name)
    {
      ITheme result;

      result = null;

      foreach (Pair<string, string> type in this)
      {
        // compare against name or AssemblyQualifiedTypeName, since both should be unique

        if (string.Equals(type.Item1, name, StringComparison.OrdinalIgnoreCase) || string.Equals(type.Item2, name, StringComparison.OrdinalIgnoreCase))
        {
          try
          {
            // The resolver is attached only for the Type.GetType call, and the finally block
            // removes it even when creation fails.
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            Type themeType;

            themeType = Type.GetType(type.Item2, true);
            if (themeType != null)
            {
              result = (ITheme)Activator.CreateInstance(themeType);
            }
          }
          catch (Exception ex)
          {
            // Errors are logged rather than thrown, so the method returns null and callers must
            // check for it.
            ApplicationSupport.WriteErrorLog(this.Application, string.Format(ExceptionStrings.ThemeCollection_FailedCreateType, name, ex.GetBaseException().Message));
          }
          finally
          {
            AppDomain.CurrentDomain.AssemblyResolve -= OnAssemblyResolve;
          }
          // Only the first matching entry is tried, and a failure does not fall through to later
          // entries.
          break;
        }
      }

      return result;
    }

    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
    {
      String assembly;
      Assembly loadedAssembly;

      loadedAssembly = null;
      assembly = args.Name;
      int index;

      // Keeps only the simple assembly name, so "Foo.Themes, Version=..." becomes "Foo.Themes" and
      // is looked up as lib\themes\Foo.Themes.dll under the base directory.
      index = assembly.IndexOf(',');
      if (index != -1)
      {
        assembly = assembly.Substring(0, index);
      }

      assembly = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"lib\themes"), assembly + @".dll");
      if (File.Exists(assembly))
      {
        loadedAssembly = Assembly.LoadFile(assembly);
      }

      return loadedAssembly;
    }

    #endregion

    #region Private Methods

    private string GetPairValue(Pair<string, string> pair)
    {
      return null;
    }

    private bool LoadFromCache()
    {
      return ApplicationCache.LoadCache(this.Application, this.CacheFileName, _themeTypes, this.ReadThemeTypes);
    }

    private Pair<string, string> ReadThemeTypes(TagCompound tag)
    {
      return new Pair<string, string>(tag.GetStringValue("Name"), tag.GetStringValue("Type"));
    }

    private void RebuildList()
    {
      string cacheFileName;
      string searchPath;

      cacheFileName = ApplicationCache.GetCacheFileName(this.Application, "MainForm.Themes");
      this.CacheFileName = cacheFileName;

      searchPath = Path.Combine(this.Application.StartupPath, @"app\plugins\themes");

      // A scan runs only when the cache check, given the themes folder's last write time and
      // LoadFromCache as its loader, reports that a refresh is needed.
      if (ApplicationCache.ShouldCacheBeRefreshed(this.CacheFileName, Directory.GetLastWriteTimeUtc(searchPath), this.LoadFromCache))
      {
        AppDomain tempDomain;

        // The DLLs are loaded in a separate AppDomain so they are not loaded into the main one,
        // and the results come back through that domain's "Themes" data slot.
        tempDomain = AppDomain.CreateDomain("ReadThemes");
        tempDomain.DoCallBack(this.ReadAssemblies);

        IDictionary<string, string> themes;

        themes = (IDictionary<string, string>)tempDomain.GetData("Themes");

        // A null or empty result adds nothing, but the cache is still saved.
        if (themes != null && themes.Count != 0)
        {
          foreach (KeyValuePair<string, string> pair in themes)
          {
            _themeTypes.Add(new Pair<string, string>(pair.Key, pair.Value));
          }
        }

        ApplicationCache.SaveCache(this.Application, this.CacheFileName, _themeTypes, this.WriteThemeType, this.GetPairValue);
      }

      this.CacheFileName = null;
      // This is set even when no themes were found, so this instance never scans again.
      _loaded = true;
    }

    /// <summary>
    /// Runs inside the temporary domain through DoCallBack and loads every DLL in the base
    /// directory and in lib\themes. It records each concrete ITheme type whose ThemeAttribute gives
    /// a non-empty name.
    /// </summary>
    private void ReadAssemblies()
    {
      string[] searchPaths;
      string[] files;
      Type themeType;
      IDictionary<string, string> themeTypes;
      string baseDirectory;

      baseDirectory = (AppDomain.CurrentDomain.BaseDirectory);
      themeTypes = new Dictionary<string, string>();
      searchPaths = new[]
                    {
                      baseDirectory,
                      Path.Combine(baseDirectory, @"lib\themes")
                    };
      themeType = typeof (ITheme);

      foreach (string path in searchPaths)
      {
        if (Directory.Exists(path))
        {
          files = Directory.GetFiles(path, "*.dll");

          for (int i = 0; i < files.Length; i++)
          {
            string fileName;

            fileName = files[i];

            if (AssemblyHelpers.IsAssembly(fileName))
            {
              Assembly assembly;
              Type[] types;

              assembly = Assembly.LoadFile(fileName);

              types = assembly.GetLoadableTypes();

              for (int j = 0; j < types.Length; j++)
              {
                Type type;

                type = types[j];

                if (themeType.IsAssignableFrom(type))
                {
                  if (!type.IsAbstract)
                  {
                    string name;

                    name = type.GetAttributeValue<ThemeAttribute, string>(a => a.Name);

                    if (!string.IsNullOrEmpty(name))
                    {
                      // When two types share a name the first one found wins, so assemblies in the
                      // base directory take precedence over those in lib\themes.
                      if (!themeTypes.ContainsKey(name))
                      {
                        themeTypes.Add(name, type.AssemblyQualifiedName);
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      AppDomain.CurrentDomain.SetData("Themes", themeTypes);
    }

    /// <summary>
    /// Writes the same Name and Type keys that ReadThemeTypes reads back.
    /// </summary>
    private void WriteThemeType(TagCompound tag, Pair<string, string> theme)
    {
      tag.Value.Add("Name", theme.Item1);
      tag.Value.Add("Type", theme.Item2);
    }

    #endregion

    IApplication IApplicationComponent.Application
    {
      get { return this.Application; }
      set { this.Application = value; }
    }

    #region IEnumerable<Theme> Members

    public IEnumerator<Pair<string, string>> GetEnumerator()
    {
      if (!_loaded)
      {
        this.RebuildList();
      }

      return _themeTypes.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion
  }

  #endregion
}
