/*
 * The base contract for registries. Types are registered one at a time or from a whole assembly. A
 * cache file named by CacheFileName can be saved, or loaded against an array of package
 * assemblies, with LoadCache returning a bool.
 */
using System.Collections;
using System.Reflection;

namespace Cyotek.ApplicationServices
{
  public interface IComponentRegistry : IApplicationComponent, IEnumerable
  {
    #region  Properties

    string CacheFileName { get; set; }

    int Count { get; }
    #endregion

    #region  Methods

    bool Contains(System.Type type);

    bool LoadCache(Assembly[] packages);

    void Register(System.Type type);

    void RegisterAssembly(Assembly assembly);

    void SaveCache();
    #endregion
  }
}
