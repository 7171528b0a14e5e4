using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyotek.Data.Nbt;
using Cyotek.Security.Cryptography;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides a set of methods and properties to save and load a cache of information to / from <see cref="TagCompound" /> objects.
  /// </summary>
  /// <example>
  /// If your plugin maintains a list of custom items and you want to preserve these items between executions of an application, then you can use this class to do so.
  ///
  /// Define a class which inherits from IPlugin and ICache:
  ///
  /// <code lang="cs">
  /// public class GreebleFileTypePlugin : IPlugin, ICache
  /// </code>
  ///
  /// Then define methods to save and restore the cache:
  ///
  /// <code lang="cs">
  /// public void LoadCache()
  /// {
  ///   string cacheFileName;
  ///   List&lt;FileType&gt; registeredFileTypes;
  ///   
  ///   registeredFileTypes = new List&lt;FileType&gt;();
  ///   cacheFileName = ApplicationCache.GetCacheFileName(this.HostApplication, &quot;GreebleCache&quot;);
  ///   if (ApplicationCache.LoadCache(this.HostApplication, cacheFileName, registeredFileTypes, this.LoadFileType))
  ///   {
  ///     foreach (FileType fileType in registeredFileTypes)
  ///     {
  ///       this.HostApplication.FileTypeRegistry.Add(fileType);
  ///     }
  ///   }
  /// }
  /// 
  /// public void SaveCache()
  /// {
  ///   string cacheFileName;
  ///   IEnumerable&lt;FileType&gt; fileTypes;
  ///   
  ///   cacheFileName = ApplicationCache.GetCacheFileName(this.HostApplication, "GreebleCache");
  ///   fileTypes = this.HostApplication.FileTypeRegistry.Where(this.CanArchive);
  ///   
  ///   ApplicationCache.SaveCache(this.HostApplication, cacheFileName, fileTypes, this.SaveFileType, this.GetPackageName);
  /// }
  /// </code>
  /// </example>
  public static class ApplicationCache
  {
    #region Static Fields

    private static ApplicationCacheMode _mode;

    #endregion

    #region Public Static Properties

    /// <summary>
    /// Gets or sets the cache mode to use.
    /// </summary>
    /// <value>The cache mode.</value>
    public static ApplicationCacheMode Mode
    {
      get { return _mode; }
      set { _mode = value; }
    }

    #endregion

    #region Public Static Methods

    /// <summary>
    /// Gets the name of the cache file for the specified application and base cache name.
    /// </summary>
    /// <param name="application">The host application.</param>
    /// <param name="baseName">The base cache name.</param>
    /// <returns>The name of the user cache file.</returns>
    /// <example>
    /// This example shows how to obtain the filename of a cache file on disk using a named "ApplicationServices"
    /// <code lang="cs">
    /// string fileName;
    /// 
    /// fileName = ApplicationCache.GetCacheFileName(this.HostApplication, "ApplicationServices");
    /// </code>
    /// </example>
    public static string GetCacheFileName(IApplication application, string baseName)
    {
      return application.Configuration.GetUserDataFileName("ApplicationCache." + baseName + ".dat");
    }

    /// <summary>
    /// Loads the cache.
    /// </summary>
    /// <typeparam name="T">The type of the cache items.</typeparam>
    /// <param name="application">The host application.</param>
    /// <param name="cacheFileName">Name of the cache file.</param>
    /// <param name="cacheItems">The cache items.</param>
    /// <param name="loadCallback">The load callback.</param>
    /// <param name="packages">The packages.</param>
    /// <returns>
    ///   <c>true</c> if the cache was loaded, otherwise <c>false</c>.
    /// </returns>
    /// <example>
    /// This example shows how to load a saved cache;
    /// <code lang="cs">
    /// string cacheFileName;
    /// List&lt;FileType&gt; registeredFileTypes;
    /// 
    /// registeredFileTypes = new List&lt;FileType&gt;();
    /// cacheFileName = ApplicationCache.GetCacheFileName(this.HostApplication, &quot;GreebleCache&quot;);
    /// if (ApplicationCache.LoadCache(this.HostApplication, cacheFileName, registeredFileTypes, this.LoadFileType))
    /// {
    ///   foreach (FileType fileType in registeredFileTypes)
    ///   {
    ///     this.HostApplication.FileTypeRegistry.Add(fileType);
    ///   }
    /// }
    /// </code></example>
    public static bool LoadCache<T>(IApplication application, string cacheFileName, ICollection<T> cacheItems, Func<TagCompound, T> loadCallback, params System.Reflection.Assembly[] packages)
    {
      bool result;

      result = false;

      // Loading happens only in Enabled mode; Ignored still lets SaveCache write but never reads
      // the file back, so every load in that mode returns false.
      if (_mode == ApplicationCacheMode.Enabled)
      {
        if (File.Exists(cacheFileName))
        {
          try
          {
            NbtDocument document;
            TagCompound root;
            List<string> knownPackages;

            document = NbtDocument.LoadDocument(cacheFileName);

            root = document.DocumentRoot.GetCompound("ApplicationCache");

            // With no packages passed, the list is empty and the filter below accepts every item.
            knownPackages = packages.Select(PackageManager.GetPackageName).ToList();

            // A file with no ApplicationCache compound is treated as not loaded rather than as an
            // error.
            if (root != null)
            {
              TagList list;
              int cacheVersion = root.GetIntValue("CacheVersion");
              string cacheRevision = root.GetStringValue("CacheRevision");
              byte[] revisionHash = root.GetByteArrayValue("ChecksumHash");

              list = document.DocumentRoot.GetList("Items");

              // The cache is discarded unless its format version is 1 and its revision equals the
              // current product version string, so any product version change invalidates every
              // existing cache file.
              if (list != null && cacheVersion == 1 && string.Equals(cacheRevision, AssemblyHelpers.GetProductVersion().ToString()))
              {
                // The hash is recomputed over the Items list text in the same way SaveCache
                // produced it; if the two ever diverge, every load fails the comparison and
                // returns false.
                if (list.ToValueString().ToMd5Hash().SequenceEqual(revisionHash))
                {
                  foreach (Tag item in list.Value)
                  {
                    // Each item is isolated: a bad item is logged and skipped, and the remaining
                    // items still load and the method still returns true.
                    try
                    {
                      TagCompound root2;
                      string pluginName;
                      T cacheItem;

                      // Items are assumed to be compounds; any other tag type throws here and is
                      // logged by the per-item handler.
                      root2 = (TagCompound) item;
                      pluginName = root2.GetStringValue("PluginName");

                      // Items with no plugin name are always accepted; named items load only if
                      // their package is in the known list, compared case-insensitively.
                      if (string.IsNullOrEmpty(pluginName) || knownPackages.Count == 0 || knownPackages.Contains(pluginName, StringComparer.OrdinalIgnoreCase))
                      {
                        cacheItem = loadCallback(root2);

                        // The callback can return null to drop an item without raising an error.
                        if (cacheItem != null)
                        {
                          cacheItems.Add(cacheItem);
                        }
                      }
                    }
                    catch (Exception ex)
                    {
                      ApplicationSupport.WriteErrorLog(application, string.Format("An exception occurred while processing cache item. The error was: '{0}'. The cache file was: '{1}'. The item was: '{2}'.", ex.GetBaseException().Message, cacheFileName, item.ToString()));
                    }
                  }

                  // True means the file passed the version and checksum checks, even if some or
                  // all items were skipped.
                  result = true;
                }
              }
            }
          }
          catch (Exception ex)
          {
            // Any failure reading or parsing the file is logged and leaves the result false;
            // nothing is rethrown.
            ApplicationSupport.WriteErrorLog(application, string.Format("An exception occurred while processing cache file. The error was: '{0}'. The cache file was: '{1}'.", ex.GetBaseException().Message, cacheFileName));
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Saves the cache.
    /// </summary>
    /// <typeparam name="T">The type of the cache items.</typeparam>
    /// <param name="application">The host application.</param>
    /// <param name="cacheFileName">Name of the cache file.</param>
    /// <param name="cacheItems">The cache items.</param>
    /// <param name="saveCallback">The save callback.</param>
    /// <param name="getPackageNameCallback">The get package name callback.</param>
    /// <example>
    /// This example shows how to save a cache;
    /// <code lang="cs">
    /// string cacheFileName;
    /// IEnumerable&lt;FileType&gt; fileTypes;
    /// 
    /// cacheFileName = ApplicationCache.GetCacheFileName(this.HostApplication, "GreebleCache");
    /// fileTypes = this.HostApplication.FileTypeRegistry.Where(this.CanArchive);
    ///   
    /// ApplicationCache.SaveCache(this.HostApplication, cacheFileName, fileTypes, this.SaveFileType, this.GetPackageName);
    /// </code></example>
    public static void SaveCache<T>(IApplication application, string cacheFileName, IEnumerable<T> cacheItems, Action<TagCompound, T> saveCallback, Func<T, string> getPackageNameCallback)
    {
      // Disabled mode skips writing entirely; Ignored still writes so a later switch to Enabled
      // finds a current file.
      if (_mode == ApplicationCacheMode.Enabled || _mode == ApplicationCacheMode.Ignored)
      {
        try
        {
          NbtDocument document;

          document = new NbtDocument();
          TagCompound root = (TagCompound) document.DocumentRoot.Value.Add("ApplicationCache", TagType.Compound);

          document.DocumentRoot.Name = "CyotekApplicationServices";

          TagList items = (TagList) document.DocumentRoot.Value.Add("Items", TagType.List, TagType.Compound);

          foreach (T item in cacheItems)
          {
            string pluginName = getPackageNameCallback(item);
            TagCompound itemCompound = new TagCompound();

            // Omitting the name rather than writing an empty one makes LoadCache treat the item as
            // belonging to no package.
            if (!string.IsNullOrEmpty(pluginName))
            {
              itemCompound.Value.Add("PluginName", pluginName);
            }

            // The plugin name is added before the callback, so a callback writing its own
            // PluginName tag would collide with it.
            saveCallback(itemCompound, item);

            items.Value.Add(itemCompound);
          }

          root.Value.Add("CacheVersion", 1);
          root.Value.Add("CacheRevision", AssemblyHelpers.GetProductVersion().ToString());
          // The checksum has to be computed after every item has been added, because it covers the
          // full Items list text.
          root.Value.Add("ChecksumHash", items.ToValueString().ToMd5Hash());
          root.Value.Add("LastWriteTime", DateTime.UtcNow);

          document.Save(cacheFileName);
        }
        catch (Exception ex)
        {
          ApplicationSupport.WriteErrorLog(application, string.Format("An exception occurred while writing the cache to disk. The error was: '{0}'. The cache file was: '{1}'.", ex.GetBaseException().Message, cacheFileName));
        }
      }
    }

    /// <summary>
    /// Determines whether the specified cache is up to date.
    /// </summary>
    /// <param name="cacheFileName">Name of the cache file.</param>
    /// <param name="localTimestamp">The local timestamp.</param>
    /// <param name="loadAction">The load action.</param>
    /// <returns>
    ///   <c>true</c> if the cache should be refreshed; otherwise, <c>false</c>.
    /// </returns>
    /// <example>
    /// This example shows how to determine whether an application cache needs refreshing:
    /// <code lang="cs">
    /// string cacheFileName;
    /// DateTime lastPluginWriteTime;
    /// 
    /// cacheFileName = ApplicationCache.GetCacheFileName(this.HostApplication, "ApplicationServices");
    /// 
    /// if (ApplicationCache.ShouldCacheBeRefreshed(cacheFileName, lastPluginWriteTime, this.LoadCachedItems))
    /// {
    ///   // refresh the cache
    /// }
    /// </code></example>
    public static bool ShouldCacheBeRefreshed(string cacheFileName, DateTime localTimestamp, Func<bool> loadAction)
    {
      bool result;

      // Ignored and Disabled modes always report a refresh, as does a missing file or a local
      // timestamp newer than the file's UTC write time; the timestamp should therefore be UTC too.
      result = _mode == ApplicationCacheMode.Ignored || _mode == ApplicationCacheMode.Disabled || !File.Exists(cacheFileName) || localTimestamp > File.GetLastWriteTimeUtc(cacheFileName);

      if (!result)
      {
        // When the file looks current, a failed load still forces a refresh; loadAction runs only
        // on this path.
        result = !loadAction();
      }

      return result;
    }

    #endregion
  }
}
