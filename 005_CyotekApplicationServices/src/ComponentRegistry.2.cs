/*
 * Keeps a keyed set of component definitions for types assignable to TItem; a subclass builds each
 * definition, and the definition's TypeId is its key. Types enter one at a time through Register,
 * or in bulk through RegisterAssembly, which logs failures instead of throwing. The set is saved
 * to and restored from a cache file through ApplicationCache, and the subclass converts each
 * definition to and from a tag. The parameterless constructor leaves Application and CacheFileName
 * null, so they must be set through the interface setters before LoadCache or SaveCache is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cyotek.Data.Nbt;

namespace Cyotek.ApplicationServices
{
  public abstract class ComponentRegistry<TItem, TKey, TDefinition> : KeyedCollection<TKey, TDefinition>, IComponentRegistry<TKey, TDefinition>
    where TKey : IEquatable<TKey>
    where TDefinition : class, IComponentDefinition<TKey>
  {
    #region Fields

    private IApplication application2;

    private string cacheFileName2;

    #endregion

    #region Constructors

    protected ComponentRegistry(IApplication application, string cacheFileName)
    {
      if (application == null)
        throw new ArgumentNullException("application");

      this.Application = application;
      // The cache path is built from the application, so Application has to be assigned before
      // this line runs.
      this.CacheFileName = ApplicationCache.GetCacheFileName(this.Application, cacheFileName);
    }


    protected ComponentRegistry()
    {
    }

    #endregion

    #region Properties

    public IApplication Application
    {
      get { return application2; }
      protected set { application2 = value; }
    }

    public IEnumerable<TKey> Keys
    {
      get { return this.Dictionary.Keys; }
    }

    protected string CacheFileName
    {
      get { return cacheFileName2; }
      set { cacheFileName2 = value; }
    }

    #endregion

    #region IApplicationComponent Interface

    IApplication IApplicationComponent.Application
    {
      get { return this.Application; }
      set { this.Application = value; }
    }

    string IComponentRegistry.CacheFileName
    {
      get { return this.CacheFileName; }
      set { this.CacheFileName = value; }
    }

    #endregion

    #region IComponentRegistry<TKey,TDefinition> Interface

    TDefinition IComponentRegistry<TKey, TDefinition>.this[TKey index]
    {
      get { return base[index]; }
    }

    #endregion

    #region Methods

    public bool Contains(Type type)
    {
      // Linear scan over each definition's Type, so a type is found even if it was registered
      // under a key other than its default identifier.
      return this.Any(item => item.Type == type);
    }

    protected abstract TDefinition CreateRegistration(Type type, TKey key);

    /// <summary>
    /// Register checks its key argument for duplicates, so CreateRegistration has to return a
    /// definition whose TypeId equals that key for the check to match what is stored.
    /// </summary>
    protected override TKey GetKeyForItem(TDefinition item)
    {
      return item.TypeId;
    }
   
    protected abstract TKey GetTypeIdentifier(Type type);

    protected virtual bool LoadCache(Assembly[] packages)
    {
      return ApplicationCache.LoadCache(this.Application, this.CacheFileName, this, this.RestoreDefinition, packages);
    }

    public virtual TDefinition Register(Type type, TKey key)
    {
      // The checks run in order: null type, then a key already taken, then a type that is not
      // assignable to TItem or is abstract. A taken key is therefore reported as
      // TypeAlreadyRegisteredException even for an unsuitable type.
      if (type == null)
        throw new ArgumentNullException("type");
      else if (this.ContainsKey(key))
        throw new TypeAlreadyRegisteredException();
      else if (!typeof(TItem).IsAssignableFrom(type) || type.IsAbstract)
        throw new ArgumentException(StringResources.GetString(31027), "type");

      TDefinition result;

      result = this.CreateRegistration(type, key);

      this.Add(result);

      return result;
    }

    public void Register(Type type)
    {
      if (type == null)
        throw new ArgumentNullException("type");

      this.Register(type, this.GetTypeIdentifier(type));
    }

    public void RegisterAssembly(Assembly assembly)
    {
      ReflectionTypeLoadException loadException;
      List<Type> types;
      Type searchType;

      // Types that fail to load are left out, and their loader exceptions come back separately so
      // each can be logged without stopping the scan.
      types = assembly.GetLoadableTypes(out loadException).ToList();

      if (loadException != null)
      {
        foreach (Exception exception in loadException.LoaderExceptions)
          ApplicationSupport.WriteErrorLog(this.Application, string.Format(StringResources.GetString(31095), exception.GetBaseException().Message));
      }

      searchType = typeof (TItem);

      // Only public, non-abstract, creatable types assignable to TItem are tried. Each failure,
      // such as a duplicate key, is logged, and the loop moves on to the next type.
      foreach (Type type in types.Where(p => !p.IsAbstract && p.IsPublic && searchType.IsAssignableFrom(p) && p.IsCreatable()))
      {
        try
        {
          this.Register(type);
        }
        catch (Exception ex)
        {
          ApplicationSupport.WriteErrorLog(this.Application, string.Format(StringResources.GetString(31057), type.FullName, ex.GetBaseException().Message));
        }
      }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return base.GetEnumerator();
    }

    bool IComponentRegistry.LoadCache(Assembly[] packages)
    {
      return this.LoadCache(packages);
    }

    void IComponentRegistry.SaveCache()
    {
      this.SaveCache();
    }

    protected virtual void SaveCache()
    {
      ApplicationCache.SaveCache(this.Application, this.CacheFileName, this, this.StoreDefinition, this.PackageNameForDefinition);
    }

    private string PackageNameForDefinition(TDefinition item)
    {
      return PackageManager.GetPackageName(item.Type.Assembly);
    }

    /// <summary>
    /// These adapters fit ApplicationCache's TagCompound callbacks to the subclass's object-typed
    /// RestoreCacheItem and StoreCacheItem; the argument order is swapped for storing.
    /// </summary>
    private TDefinition RestoreDefinition(TagCompound tag)
    {
      return this.RestoreCacheItem(tag);
    }

    private void StoreDefinition(TagCompound tag, TDefinition item)
    {
      this.StoreCacheItem(item, tag);
    }

    protected abstract TDefinition RestoreCacheItem(object tag);

    protected abstract void StoreCacheItem(TDefinition item, object tag);

    #endregion
  }
}
