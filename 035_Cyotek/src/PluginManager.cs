using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Cyotek
{
  /// <summary>
  /// Provides methods for discovering and loading plugin assemblies.
  /// </summary>
  public static class PluginManager
  {
    #region Fields

    /// <summary>
    /// Key objects shared by every PluginManager&lt;T&gt; instance; each instance keeps its own
    /// handler list, so sharing the keys keeps handlers apart.
    /// </summary>
    internal static readonly object ExceptionEventKey;

    internal static readonly object PluginLoadedEventKey;

    /// <summary>
    /// Duplicates are skipped by Contains, so equality of PathEntry decides what counts as the same
    /// path.
    /// </summary>
    private static readonly List<AssemblyResolver.PathEntry> AssemblyPaths;

    #endregion

    #region Constructors

    static PluginManager()
    {
      ExceptionEventKey = new object();
      PluginLoadedEventKey = new object();
      AssemblyPaths = new List<AssemblyResolver.PathEntry>(4);
    }

    #endregion

    #region Public Class Methods

    /// <summary>
    /// Adds the specified path to the list of folders to search when an assembly cannot be resolved.
    /// </summary>
    /// <param name="path">The path containing additional assemblies to search.</param>
    public static void AddAssemblyPath(string path)
    {
      AddAssemblyPath(path, false);
    }

    /// <summary>
    /// Adds the specified path to the list of folders to search when an assembly cannot be resolved.
    /// </summary>
    /// <param name="path">The path containing additional assemblies to search.</param>
    /// <param name="includeTopLevelFolders">if set to <c>true</c> include top level folders.</param>
    public static void AddAssemblyPath(string path, bool includeTopLevelFolders)
    {
      AssemblyResolver.PathEntry entry;

      entry = new AssemblyResolver.PathEntry(path, includeTopLevelFolders);

      // Not synchronised; paths should be added before the resolver can run on another thread.
      if (!AssemblyPaths.Contains(entry))
      {
        AssemblyPaths.Add(entry);
      }
    }

    /// <summary>
    /// Resolves the assembly.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="args">The <see cref="ResolveEventArgs"/> instance containing the event data.</param>
    /// <returns>The <see cref="Assembly"/> that resolves the type, assembly, or resource; or <c>null</c> if the assembly cannot be resolved.</returns>
    public static Assembly AssemblyResolver(object sender, ResolveEventArgs args)
    {
      // Called for every failed bind in the domain once hooked; returning null lets the runtime
      // report the original load failure.
      return Cyotek.AssemblyResolver.Resolve(args.Name, AssemblyPaths);
    }

    /// <summary>
    /// Discovers the available public types within a given assembly which is assignable to the type of <typeparamref name="T" />.
    /// </summary>
    /// <typeparam name="T">The type which the search.</typeparam>
    /// <param name="assembly">The assembly to process.</param>
    /// <param name="assemblyLoader">The callback to execute for each type.</param>
    /// <exception cref="ArgumentNullException"><paramref name="assembly"/> is <c>null</c>.</exception>
    public static void FindTypes<T>(Assembly assembly, Action<Type> assemblyLoader)
    {
      Type assignableType;

      if (assembly == null)
      {
        throw new ArgumentNullException("assembly");
      }

      assignableType = typeof(T);

      foreach (Type type in assembly.GetLoadableTypes())
      {
        if (assignableType.IsAssignableFrom(type))
        {
          assemblyLoader(type);
        }
      }
    }

    /// <summary>
    /// Initializes the assembly resolver, allowing plugin managers to load assemblies from cache folders into memory.
    /// </summary>
    public static void InitializeAssemblyResolver()
    {
      // Subscribing twice registers the handler twice; call this once.
      AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolver;
    }

    /// <summary>
    /// Loads assemblies from the specified folder.
    /// </summary>
    /// <param name="searchFolder">The search folder.</param>
    [Obsolete("Check usage.")]
    public static void LoadAssemblies(string searchFolder)
    {
      LoadAssemblies(searchFolder, (Action<Assembly>)null);
    }

    /// <summary>
    /// Loads assemblies from the specified folder, invoking the specified method on each discovered assembly.
    /// </summary>
    /// <param name="searchFolder">The search folder.</param>
    /// <param name="assemblyLoader">The method to execute when an assembly has been discovered.</param>
    /// <exception cref="ArgumentNullException"><paramref name="searchFolder"/> is <c>null</c>.</exception>
    /// <exception cref="DirectoryNotFoundException"><paramref name="searchFolder"/> does not exist.</exception>
    public static void LoadAssemblies(string searchFolder, Action<Assembly> assemblyLoader)
    {
      LoadAssemblies(searchFolder, PluginDiscoveryMode.Probe, assemblyLoader, null);
    }

    /// <summary>
    /// Loads assemblies from the specified folder, invoking the specified method on each discovered assembly.
    /// </summary>
    /// <param name="searchFolder">The search folder.</param>
    /// <param name="discoveryMode">The discovery mode.</param>
    /// <param name="assemblyLoader">The method to execute when an assembly has been discovered.</param>
    /// <param name="typeLoader">The method to execute when a type has been discovered.</param>
    /// <exception cref="ArgumentNullException"><paramref name="searchFolder"/> is <c>null</c>.</exception>
    /// <exception cref="DirectoryNotFoundException"><paramref name="searchFolder"/> does not exist.</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="discoveryMode"/> is not a valid value.</exception>
    public static void LoadAssemblies(string searchFolder, PluginDiscoveryMode discoveryMode, Action<Assembly> assemblyLoader, Action<Type> typeLoader)
    {
      // An empty string is rejected with the same exception as null.
      if (string.IsNullOrEmpty(searchFolder))
      {
        throw new ArgumentNullException("searchFolder");
      }

      if (!Directory.Exists(searchFolder))
      {
        throw new DirectoryNotFoundException(string.Format("Could not find directory \"{0}\".", searchFolder));
      }

      switch (discoveryMode)
      {
        // Default is treated exactly like Probe.
        case PluginDiscoveryMode.Default:
        case PluginDiscoveryMode.Probe:
          LoadAssembliesFromFolder(searchFolder, assemblyLoader);
          break;
        case PluginDiscoveryMode.Manifest:
          LoadFromDirectoryManifests(searchFolder, assemblyLoader, typeLoader);
          break;
        case PluginDiscoveryMode.FileManifest:
          LoadFromFileManifests(searchFolder, assemblyLoader, typeLoader);
          break;
        case PluginDiscoveryMode.ManualOnly:
          // plugins are added by the caller
          break;
        default:
          // The folder modes (alone or combined with a manifest flag) probe the folder.
          if (discoveryMode > PluginDiscoveryMode.FileManifest && discoveryMode < PluginDiscoveryMode.ManualOnly)
          {
            LoadAssembliesFromFolder(searchFolder, assemblyLoader);
            break;
          }

          // Values outside the enum, such as casts from int, end here.
          throw new ArgumentOutOfRangeException("discoveryMode", discoveryMode, null);
      }
    }

    /// <summary>
    /// Loads assemblies from specified sub folders of a root path.
    /// </summary>
    public static void LoadAssemblies(string basePath, string[] searchFolders)
    {
      LoadAssemblies(basePath, searchFolders, null);
    }

    /// <summary>
    /// Loads assemblies from specified sub folders of a root path, invoking the specified method on each discovered assembly.
    /// </summary>
    /// <param name="basePath">The base path.</param>
    /// <param name="searchFolders">The search folders.</param>
    /// <param name="assemblyLoader">The method to execute when an assembly has been discovered.</param>
    /// <exception cref="ArgumentNullException"><paramref name="searchFolders"/> is <c>null</c> or empty.</exception>
    public static void LoadAssemblies(string basePath, string[] searchFolders, Action<Assembly> assemblyLoader)
    {
      LoadAssemblies(basePath, searchFolders, PluginDiscoveryMode.Probe, assemblyLoader, null);
    }

    /// <summary>
    /// Loads assemblies from a set of sub folders, using the specified discovery mode.
    /// </summary>
    /// <param name="basePath">The base path.</param>
    /// <param name="searchFolders">The names of the folders to search for assemblies.</param>
    /// <param name="discoveryMode">The discovery mode.</param>
    /// <param name="assemblyLoader">An optional callback to execute to perform processing when a component assembly has been found</param>
    /// <param name="typeLoader">The callback to execute for each type named by a manifest.</param>
    /// <exception cref="ArgumentNullException"><paramref name="searchFolders"/> is <c>null</c> or empty.</exception>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="discoveryMode"/> is not a valid value.</exception>
    public static void LoadAssemblies(string basePath, string[] searchFolders, PluginDiscoveryMode discoveryMode, Action<Assembly> assemblyLoader, Action<Type> typeLoader)
    {
      string path;

      // An empty array is reported as a null argument as well.
      if (searchFolders == null || searchFolders.Length == 0)
      {
        throw new ArgumentNullException("searchFolders");
      }

      foreach (string searchFolder in searchFolders)
      {
        path = Path.Combine(basePath, searchFolder);

        // Missing sub folders are skipped silently, unlike the single-folder overload which
        // throws.
        if (Directory.Exists(path))
        {
          LoadAssemblies(path, discoveryMode, assemblyLoader, typeLoader);
        }
        else if ((discoveryMode & PluginDiscoveryMode.Extended) != 0 && File.Exists(path))
        {
          // Extended: a file names the folders to search, one <path> element each, relative to
          // the file's folder.
          LoadAssemblies(Path.GetDirectoryName(path), LoadFolderList(path), discoveryMode, assemblyLoader, typeLoader);
        }
      }
    }

    /// <summary>
    /// Loads the specified assembly into the current application domain.
    /// </summary>
    /// <param name="fileName">The file name of the assembly to load.</param>
    /// <returns>The <see cref="Assembly"/> instance if successful.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="fileName"/> is <c>null</c>.</exception>
    /// <exception cref="FileNotFoundException">The specified assembly file could not be found.</exception>
    /// <exception cref="ArgumentException"><paramref name="fileName"/> is not a valid assembly file.</exception>
    public static Assembly LoadAssembly(string fileName)
    {
      return LoadAssembly(fileName, null);
    }

    /// <summary>
    /// Loads the specified assembly into the current application domain, invoking <paramref name="assemblyLoader"/> after the  assembly has been loaded..
    /// </summary>
    /// <param name="fileName">The file name of the assembly to load.</param>
    /// <param name="assemblyLoader">The method to execute when an assembly has been discovered.</param>
    /// <returns>The <see cref="Assembly"/> instance if successful.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="fileName"/> is <c>null</c>.</exception>
    /// <exception cref="FileNotFoundException">The specified assembly file could not be found.</exception>
    /// <exception cref="ArgumentException"><paramref name="fileName"/> is not a valid assembly file.</exception>
    public static Assembly LoadAssembly(string fileName, Action<Assembly> assemblyLoader)
    {
      Assembly assembly;

      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException("fileName");
      }

      if (!File.Exists(fileName))
      {
        throw new FileNotFoundException(string.Format("Could not find file '{0}'.", fileName), fileName);
      }

      if (!AssemblyHelpers.IsAssembly(fileName))
      {
        throw new ArgumentException(string.Format("File '{0}' is not a valid assembly.", fileName), "fileName");
      }

      // LoadFile binds by path, so the same identity loaded from two paths gives two distinct
      // assemblies; dependencies are not probed from this folder unless the resolver has been
      // hooked.
      assembly = Assembly.LoadFile(fileName);

      if (assemblyLoader != null)
      {
        assemblyLoader(assembly);
      }

      return assembly;
    }

    #endregion

    #region Private Class Methods

    private static void LoadFromFileManifests(string searchFolder, Action<Assembly> assemblyLoader, Action<Type> typeLoader)
    {
      IEnumerable<string> fileNames;

      // Pairs each "name-plugin.json" with "name-plugin.dll" beside it via ChangeExtension.
      fileNames = Directory.EnumerateFiles(searchFolder, "*-plugin.json");

      foreach (string fileName in fileNames)
      {
        PluginManifest manifest;

        manifest = PluginManifest.LoadFrom(fileName);
        // The lambda ignores its manifest argument and only runs when the manifest names no types.
        LoadFromManifest(manifest, searchFolder, typeLoader, plugin => LoadAssembly(Path.ChangeExtension(fileName, ".dll"), assemblyLoader));
      }
    }

    /// <summary>
    /// A single Type wins over Types; only when both are absent is the whole assembly loaded, so a
    /// manifest listing types never loads its file here.
    /// </summary>
    private static void LoadFromManifest(PluginManifest manifest, string searchFolder, Action<Type> typeLoader, Action<PluginManifest> loader)
    {
      if (!string.IsNullOrEmpty(manifest.Type))
      {
        LoadTypeByName(manifest.Type, searchFolder, typeLoader);
      }
      else if (manifest.Types != null && manifest.Types.Length > 0)
      {
        foreach (string typeName in manifest.Types)
        {
          LoadTypeByName(typeName, searchFolder, typeLoader);
        }
      }
      else
      {
        loader(manifest);
      }
    }

    private static void LoadFromDirectoryManifests(string searchFolder, Action<Assembly> assemblyLoader, Action<Type> typeLoader)
    {
      IEnumerable<string> directories;

      directories = Directory.EnumerateDirectories(searchFolder);

      foreach (string directory in directories)
      {
        string manifestFile;

        manifestFile = Path.Combine(directory, "manifest.json");

        if (File.Exists(manifestFile))
        {
          PluginManifest manifest;

          manifest = PluginManifest.LoadFrom(manifestFile);
          // A manifest without a file name makes Path.Combine throw on null.
          LoadFromManifest(manifest, directory, typeLoader, plugin => LoadAssembly(Path.GetFullPath(Path.Combine(directory, manifest.FileName)), assemblyLoader));
        }
      }
    }

    private static void LoadTypeByName(string typeName, string searchFolder, Action<Type> typeLoader)
    {
      Type type;

      // An unresolved name throws rather than being skipped, so one bad manifest stops the rest of
      // the folder.
      type = TypeResolver.Resolve(typeName, searchFolder, TypeResolverOption.All);

      if (type == null)
      {
        throw new TypeLoadException($"Manifest type '{typeName}' could not be found. Check the plugin uses a fully qualified class name and the file exists.");
      }

      typeLoader(type);
    }

    private static string[] LoadFolderList(string fileName)
    {
      System.Xml.XmlDocument document;
      List<string> folders;

      document = new System.Xml.XmlDocument();
      document.Load(fileName);
      folders = new List<string>();

      foreach (System.Xml.XmlNode node in document.DocumentElement.SelectNodes("path"))
      {
        folders.Add(node.InnerText.Trim());
      }

      return folders.Count != 0 ? folders.ToArray() : new[] { "." };
    }

    private static void LoadAssembliesFromFolder(string searchFolder, Action<Assembly> assemblyLoader)
    {
      string[] files;

      files = Directory.GetFiles(searchFolder, "*.dll");

      foreach (string file in files)
      {
        // This file name is always skipped when probing.
        if (!string.Equals(Path.GetFileName(file), "iosharp.dll", StringComparison.OrdinalIgnoreCase))
        {
          // Non-assembly DLLs are skipped here rather than letting LoadAssembly throw.
          if (AssemblyHelpers.IsAssembly(file))
          {
            LoadAssembly(file, assemblyLoader);
          }
        }
      }
    }

    #endregion
  }

  /// <summary>
  /// Class used to store and manipulate a list of plugins
  /// </summary>
  /// <typeparam name="T">The type of plugin to manage.</typeparam>
  public class PluginManager<T> : IEnumerable<T>
    where T : class
  {
    #region Fields
    
    private readonly PluginDiscoveryMode discoveryMode;

    private readonly string pluginGroup;

    /// <summary>
    /// Keyed by type full name, so at most one instance per type; same-named types from different
    /// assemblies collide.
    /// </summary>
    private readonly Dictionary<string, T> plugins;

    private readonly bool traceEnabled;

    private EventHandlerList eventHandlers;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PluginManager{T}"/> class.
    /// </summary>
    /// <param name="discoveryMode">The discovery mode.</param>
    public PluginManager(PluginDiscoveryMode discoveryMode)
      : this(null, discoveryMode)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PluginManager{T}"/> class.
    /// </summary>
    /// <param name="pluginGroup">The plugin group.</param>
    /// <param name="discoveryMode">The discovery mode.</param>
    public PluginManager(string pluginGroup, PluginDiscoveryMode discoveryMode)
    {
      // A missing setting gives null, which Convert.ToBoolean turns into false; a non-boolean
      // value throws here.
      traceEnabled = Convert.ToBoolean(ConfigurationManager.AppSettings.Get("Cyotek.PluginManager.VerboseDebugging"));
      plugins = new Dictionary<string, T>();
      this.discoveryMode = discoveryMode;
      this.pluginGroup = pluginGroup;
    }

    #endregion

    #region Events

    /// <summary>
    /// Occurs when an exception is trapped during processing.
    /// </summary>
    [Category("Action")]
    public event EventHandler<PluginExceptionEventArgs<T>> Exception
    {
      add { this.Events.AddHandler(PluginManager.ExceptionEventKey, value); }
      // Removing uses the field directly so that unsubscribing never creates the handler list.
      remove { eventHandlers?.RemoveHandler(PluginManager.ExceptionEventKey, value); }
    }

    /// <summary>
    /// Occurs when a plugin is loaded.
    /// </summary>
    [Category("Action")]
    public event EventHandler<EventArgs> PluginLoaded
    {
      add { this.Events.AddHandler(PluginManager.PluginLoadedEventKey, value); }
      remove { eventHandlers?.RemoveHandler(PluginManager.PluginLoadedEventKey, value); }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the number of managed plugins.
    /// </summary>
    /// <value>The number of managed plugins.</value>
    public int Count
    {
      get { return plugins.Count; }
    }

    /// <summary>
    /// Gets the <typeparamref name="T" /> plugin with the specified type name.
    /// </summary>
    public T this[string typeName]
    {
      // Throws KeyNotFoundException for an unknown name; TryGet avoids that.
      get { return plugins[typeName]; }
    }

    /// <summary>
    /// Gets the <typeparamref name="T" /> plugin of the specified type.
    /// </summary>
    public T this[Type type]
    {
      get { return this[type.FullName]; }
    }

    protected EventHandlerList Events
    {
      get { return eventHandlers ?? (eventHandlers = new EventHandlerList()); }
    }

    /// <summary>
    /// Gets the active plugins.
    /// </summary>
    protected IDictionary<string, T> Plugins
    {
      get { return plugins; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Adds an instance to the existing list of loaded plugins.
    /// </summary>
    /// <param name="instance">The instance.</param>
    /// <remarks>The loaded plugin uses its type full name to add itself to the list.</remarks>
    public void Add(T instance)
    {
      // Throws if an instance of the same type is already present.
      plugins.Add(instance.GetType().FullName, instance);
    }

    /// <summary>
    /// Determines whether the <see cref="PluginManager{T}"/> contains a plugin with a given type name.
    /// </summary>
    /// <param name="typeName">The type name.</param>
    /// <returns><c>true</c> if has key; otherwise, <c>false</c>.</returns>
    public bool ContainsKey(string typeName)
    {
      return plugins.ContainsKey(typeName);
    }

    /// <summary>
    /// Determines whether the <see cref="PluginManager{T}"/> contains a plugin with a given type.
    /// </summary>
    /// <param name="type">The type of plugin.</param>
    /// <returns><c>true</c> if has key; otherwise, <c>false</c>.</returns>
    public bool ContainsKey(Type type)
    {
      return plugins.ContainsKey(type.FullName);
    }

    /// <summary>
    /// Releases all resources used by this instance.
    /// </summary>
    public virtual void Dispose()
    {
      // Each plugin's Dispose exception is swallowed so the rest still get disposed; the
      // dictionary itself is not cleared.
      foreach (T plugin in this)
      {
        try
        {
          (plugin as IDisposable)?.Dispose();
        }
        catch
        {
        }
      }
    }

    public void Load()
    {
      // A named plugin folder (the group, relative to the startup path) is searched in place of the
      // startup folder.
      this.Load(discoveryMode == PluginDiscoveryMode.Named && !string.IsNullOrEmpty(pluginGroup) ? pluginGroup : ApplicationEnvironment.StartupPath);
    }

    /// <summary>
    /// Loads available plug-in assemblies from the specified folder.
    /// </summary>
    public void Load(string searchFolder)
    {
      if (string.IsNullOrEmpty(searchFolder))
      {
        throw new ArgumentNullException("searchFolder");
      }

      this.Load(new[] { searchFolder });
    }

    /// <summary>
    /// Loads available plug-in assemblies from the specified folders.
    /// </summary>
    public void Load(string[] searchFolders)
    {
      // Manifest mode only uses discoverer manifests when a group is set; otherwise searchFolders
      // are used, resolved against the startup path.
      if (discoveryMode == PluginDiscoveryMode.Manifest && !string.IsNullOrEmpty(pluginGroup))
      {
        this.LoadFromManifests();
      }
      else
      {
        // Folders are combined with the startup path; an absolute folder replaces it under
        // Path.Combine.
        PluginManager.LoadAssemblies(ApplicationEnvironment.StartupPath, searchFolders, discoveryMode, LoadAssembly, this.LoadPluginType);
      }
    }

    /// <summary>
    /// Loads the a plugin from an assembly at the specified path.
    /// </summary>
    /// <param name="fileName">The file name of the assembly to load.</param>
    /// <exception cref="ArgumentNullException"><paramref name="fileName" /> is <c>null</c>.</exception>
    /// <exception cref="FileNotFoundException">The specified assembly file could not be found.</exception>
    /// <exception cref="ArgumentException"><paramref name="fileName" /> is not a valid assembly file.</exception>
    public void LoadAssembly(string fileName)
    {
      this.LoadAssembly(PluginManager.LoadAssembly(fileName));
    }

    /// <summary>
    /// Loads the types from an already loaded assembly.
    /// </summary>
    /// <param name="assembly">The assembly to process.</param>
    public void LoadAssembly(Assembly assembly)
    {
      Type[] types;
      
      if (traceEnabled)
      {
        Trace.WriteLine($"Processing assembly '{assembly.FullName}'...");
      }

      // Types that could not be loaded are omitted; the partial list is still processed if a
      // handler marks the error handled.
      types = assembly.GetLoadableTypes(out ReflectionTypeLoadException typeEx);

      if (typeEx != null)
      {
        // Without an Exception subscriber the flag stays unhandled and the load exception is
        // rethrown.
        if (!this.ExceptionHandler(null, null, typeEx))
        {
          throw typeEx;
        }
      }

      foreach (Type type in types)
      {
        this.LoadPluginType(type);
      }
    }

    /// <summary>
    /// Determines whether the <see cref="PluginManager{T}"/> contains a plugin with a given type name.
    /// </summary>
    /// <param name="typeName">Name of the type.</param>
    /// <param name="value">The value.</param>
    /// <returns><c>true</c> if has key; otherwise, <c>false</c>.</returns>
    public bool TryGet(string typeName, out T value)
    {
      return plugins.TryGetValue(typeName, out value);
    }

    /// <summary>
    /// Handles any exception that occurs during type load.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="plugin">The plugin instance.</param>
    /// <param name="ex">The exception.</param>
    protected virtual bool ExceptionHandler(Type type, T plugin, Exception ex)
    {
      PluginExceptionEventArgs<T> e;

      e = new PluginExceptionEventArgs<T>(type, plugin, ex);

      this.OnException(e);

      return e.ExceptionHandled;
    }

    /// <summary>
    /// Loads an instance of the specified type.
    /// </summary>
    /// <param name="type">The type to load.</param>
    protected virtual T LoadType(Type type)
    {
      T plugin;

      if (traceEnabled)
      {
        Trace.WriteLine($"Adding type '{type.FullName}'...");
      }

      plugin = null;

      try
      {
        // Requires a public parameterless constructor; on failure plugin may still be null or an
        // instance not yet added.
        plugin = (T)Activator.CreateInstance(type);
        plugins.Add(type.FullName, plugin);
      }
      catch (Exception ex)
      {
        // Returning true swallows the error and the method returns whatever plugin holds, possibly
        // null.
        if (!this.ExceptionHandler(type, plugin, ex))
        {
          throw;
        }
      }

      return plugin;
    }

    protected virtual void OnException(PluginExceptionEventArgs<T> e)
    {
      EventHandler<PluginExceptionEventArgs<T>> handler;

      // No list means nobody ever subscribed, so nothing is raised.
      handler = (EventHandler<PluginExceptionEventArgs<T>>)eventHandlers?[PluginManager.ExceptionEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnPluginLoaded(EventArgs e)
    {
      EventHandler<EventArgs> handler;

      handler = (EventHandler<EventArgs>)eventHandlers?[PluginManager.PluginLoadedEventKey];

      handler?.Invoke(this, e);
    }

    private bool CanLoadType(Type type)
    {
      // Skips types already held, so loading the same folder twice creates no duplicates and does
      // not throw.
      return !type.IsAbstract && type.IsPublic && typeof(T).IsAssignableFrom(type) && !this.ContainsKey(type.FullName);
    }

    private void LoadFromManifests()
    {
      PluginDiscoverer discoverer;
      string path;

      discoverer = new PluginDiscoverer(pluginGroup);
      path = Path.Combine(ApplicationEnvironment.StartupPath, pluginGroup);

      if (traceEnabled)
      {
        Trace.WriteLine($"Probing for plugins in folder '{path}'...");
      }

      foreach (PluginManifest manifest in discoverer.EnabledManifests)
      {
        if (traceEnabled)
        {
          Trace.WriteLine($"Loading plugin '{manifest.DisplayName}'...");
        }

        if (!string.IsNullOrEmpty(manifest.Type))
        {
          try
          {
            Type type;

            // Type.GetType only finds assembly-qualified names or types in this or the core
            // assembly.
            type = Type.GetType(manifest.Type, throwOnError: true);
            this.LoadPluginType(type);
          }
          catch (Exception ex)
          {
            if (!this.ExceptionHandler(null, null, ex))
            {
              throw;
            }
          }
        }
        else
        {
          // Manifests without a Type load their whole assembly from the group folder under the
          // startup path.
          this.LoadAssembly(Path.GetFullPath(Path.Combine(path, manifest.FileName)));
        }
      }
    }

    private void LoadPluginType(Type type)
    {
      if (this.CanLoadType(type))
      {
        T plugin;

        plugin = this.LoadType(type);

        if (plugin != null)
        {
          // Only raised when an instance was actually created; a handled failure raises nothing.
          this.OnPluginLoaded(new PluginEventArgs<T>(plugin));
        }
      }
      else
      {
        if (traceEnabled)
        {
          Trace.WriteLine($"Type '{type.FullName}' is not a valid plugin.");
        }
      }
    }

    #endregion

    #region IEnumerable<T> Members

    public IEnumerator<T> GetEnumerator()
    {
      // Modifying the dictionary while enumerating, for example loading during Dispose, throws.
      foreach (KeyValuePair<string, T> item in plugins)
      {
        yield return item.Value;
      }
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion
  }
}
