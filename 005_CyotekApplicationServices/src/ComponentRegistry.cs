/*
 * Tracks the runtime handles of types assignable to TItem, keyed case-insensitively by each type's
 * full name. Types are added singly through Register, or by an assembly scan in RegisterAssembly
 * that logs failures instead of throwing. The set is persisted through ApplicationCache, with each
 * entry stored as a tag that holds the type's name and assembly-qualified name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Cyotek.Data.Nbt;

namespace Cyotek.ApplicationServices
{
  public class ComponentRegistry<TItem> : KeyedCollection<string, RuntimeTypeHandle>, IComponentRegistry
  {
    #region Fields

    private IApplication application;

    private string cacheFileName;

    #endregion

    #region Constructors

    /// <summary>
    /// Keys compare with OrdinalIgnoreCase, so two types whose full names differ only in letter
    /// case share one key, and registering the second throws TypeAlreadyRegisteredException.
    /// </summary>
    protected ComponentRegistry()
      : base(StringComparer.OrdinalIgnoreCase)
    {
    }


    protected ComponentRegistry(IApplication application, string cacheFileName)
      : this()
    {
      this.application = application;
      this.cacheFileName = ApplicationCache.GetCacheFileName(this.application, cacheFileName);
    }

    #endregion

    #region Properties

    public IApplication Application
    {
      get { return application; }
      protected set { application = value; }
    }

    public IEnumerable<string> Keys
    {
      get { return this.Dictionary.Keys; }
    }

    #endregion

    #region IApplicationComponent Interface

    IApplication IApplicationComponent.Application
    {
      get { return application; }
      set { application = value; }
    }

    string IComponentRegistry.CacheFileName
    {
      get { return cacheFileName; }
      set { cacheFileName = value; }
    }

    #endregion

    #region Methods

    public bool Contains(Type type)
    {
      return this.Contains(type.TypeHandle);
    }

    protected string CacheFileName
    {
      get { return cacheFileName; }
      set { cacheFileName = value; }
    }

    /// <summary>
    /// Abstract types pass the checks here; only the filter in RegisterAssembly keeps them out.
    /// </summary>
    public virtual void Register(Type type)
    {
      if (type == null)
        throw new ArgumentNullException("type");
      else if (!typeof(TItem).IsAssignableFrom(type))
        throw new ArgumentException(StringResources.GetString(31204), "type");
      else
      {
        string key;

        // The full name carries no assembly, so a type named Plugins.Foo in a second assembly
        // collides with one already registered and throws.
        key = type.FullName;

        if (this.ContainsKey(key))
          throw new TypeAlreadyRegisteredException();

        this.Add(type.TypeHandle);
      }
    }

    protected override string GetKeyForItem(RuntimeTypeHandle item)
    {
      // This yields the same FullName string that Register checks with ContainsKey, which keeps
      // the duplicate check and the stored key in step.
      return Type.GetTypeFromHandle(item).FullName;
    }
   
    protected virtual bool LoadCache(Assembly[] packages)
    {
      return ApplicationCache.LoadCache(application, cacheFileName, this, this.RestoreItem, packages);
    }

    public void RegisterAssembly(Assembly assembly)
    {
      ReflectionTypeLoadException loadException;
      Type[] types;

      // Only loadable types come back; each loader exception is logged, and the scan continues
      // with whatever did load.
      types = assembly.GetLoadableTypes(out loadException);

      if (loadException != null)
      {
        for (int i = 0; i < loadException.LoaderExceptions.Length; i++)
          ApplicationSupport.WriteErrorLog(application, loadException.LoaderExceptions[i]);
      }

      for (int i = 0; i < types.Length; i++)
      {
        Type type;

        type = types[i];

        if (!type.IsAbstract && type.IsPublic && typeof(TItem).IsAssignableFrom(type) && type.IsCreatable())
        {
          try
          {
            this.Register(type);
          }
          catch (Exception ex)
          {
            // Registration errors, such as duplicate full names, are logged so that one type does
            // not stop the rest of the assembly.
            ApplicationSupport.WriteErrorLog(application, ex);
          }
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
      ApplicationCache.SaveCache(application, cacheFileName, this, this.StoreItem, PackageNameForItem);
    }

    private string PackageNameForItem(RuntimeTypeHandle t)
    {
      return PackageManager.GetPackageName(Type.GetTypeFromHandle(t).Assembly);
    }

    /// <summary>
    /// Restores the type from the assembly-qualified name that StoreItem wrote, so the type's
    /// assembly must be resolvable by Type.GetType.
    /// </summary>
    private RuntimeTypeHandle RestoreItem(TagCompound tag)
    {
      return Type.GetType(tag.GetStringValue(StringResources.GetString(31192))).TypeHandle;
    }

    private void StoreItem(TagCompound tag, RuntimeTypeHandle type)
    {
      Type t;

      t = Type.GetTypeFromHandle(type);
      // The short name is stored alongside, but RestoreItem reads back only the assembly-qualified
      // entry.
      tag.Value.Add(StringResources.GetString(31017), t.Name);
      tag.Value.Add(StringResources.GetString(31192), t.AssemblyQualifiedName);
    }

    #endregion
  }
}
