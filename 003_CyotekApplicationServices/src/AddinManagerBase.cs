/*
 * Plugin manager for addin types that finds them both by path and by manifest. It initializes each
 * loaded addin with the current service container and startup mode before returning it.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public abstract class AddinManagerBase<T> : PluginManager<T>
    where T : class, IAddin
  {
    protected AddinManagerBase(string pluginGroup)
      : base(pluginGroup, PluginDiscoveryMode.Path | PluginDiscoveryMode.Manifest)
    {
    }

    protected override T LoadType(Type type)
    {
      ServiceManager serviceManager;
      T addin;

      serviceManager = ServiceManager.Current;

      addin = base.LoadType(type);
      addin.Initialize(serviceManager.Container, serviceManager.StartupMode);

      return addin;
    }
  }
}
