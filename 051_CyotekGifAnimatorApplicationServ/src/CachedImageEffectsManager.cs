/*
 * Loads image effect plugins from Plugins\Effects under the application's startup path, then
 * writes a description of them to a cache file. The constructor sets Application and CacheFileName
 * before loading, because the cache calls read both of them. Each cache entry stores the effect's
 * name and its assembly-qualified type name. The entry is keyed by the package name of the
 * effect's assembly. LoadCacheValue reverses this by resolving the type and creating an instance
 * with its parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Cyotek.ApplicationServices;
using Cyotek.Data.Nbt;
using Cyotek.Drawing.Imaging.Effects;

namespace Cyotek.GifAnimator.ApplicationServices
{
  public class CachedImageEffectsManager : ImageEffectsManager, IApplicationComponent
  {
    #region Fields

    private IAnimatorApplication _application;

    private string _cacheFileName;

    #endregion

    #region  Constructors

    public CachedImageEffectsManager(IAnimatorApplication application)
    {
      Application = application;
      string path;

      path = Path.Combine(application.StartupPath, @"Plugins\Effects");
      CacheFileName = ApplicationCache.GetCacheFileName(application, @"ImageEffects");

      base.Load(path);
      // Saved after base.Load so the cache describes the plugins just found in the folder.
      ApplicationCache.SaveCache(application, CacheFileName, this.Plugins, this.SaveCacheValue, GetCacheKey);
    }


    private string GetCacheKey(KeyValuePair<string, Effect> item)
    {
      return PackageManager.GetPackageName(item.Value.GetType().Assembly);
    }

    #endregion

    #region Instance members

    bool LoadCache()
    {
      return ApplicationCache.LoadCache(Application, CacheFileName, this.Plugins, this.LoadCacheValue);
    }

    KeyValuePair<string, Effect> LoadCacheValue(TagCompound arg)
    {
      Type type;

      // Type.GetType returns null for a name it cannot resolve, and Activator.CreateInstance then
      // throws.
      type = Type.GetType(arg.GetStringValue("type"));

      return new KeyValuePair<string, Effect>(arg.GetStringValue("name"), (Effect)Activator.CreateInstance(type));
    }

    void SaveCacheValue(TagCompound tag, KeyValuePair<string, Effect> pair)
    {
      tag.Value.Add("name", pair.Key);
      // The assembly-qualified name is stored so that Type.GetType can resolve types defined in
      // plugin assemblies.
      tag.Value.Add("type", pair.Value.GetType().AssemblyQualifiedName);
    }

    #endregion

    #region  Interface Properties

    public IAnimatorApplication Application
    {
      [DebuggerStepThrough]
      get { return this._application; }
      protected set { this._application = value; }
    }


    protected string CacheFileName
    {
      [DebuggerStepThrough]
      get { return this._cacheFileName; }
      set { this._cacheFileName = value; }
    }

    /// <summary>
    /// The explicit interface setter casts, so assigning an application that is not an
    /// IAnimatorApplication throws InvalidCastException.
    /// </summary>
    Cyotek.ApplicationServices.IApplication IApplicationComponent.Application
    {
      [DebuggerStepThrough]
      get { return this.Application; }
      [DebuggerStepThrough]
      set { this.Application = (IAnimatorApplication)value; }
    }

    #endregion
  }
}
