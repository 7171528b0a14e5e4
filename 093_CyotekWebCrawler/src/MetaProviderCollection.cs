/*
 * Plugin manager for IMetaProvider implementations, with a process-wide shared instance.
 */
using System;
using System.IO;

namespace Cyotek.Web.Crawler
{
  public class MetaProviderCollection : PluginManager<IMetaProvider>
  {
    # region Fields

    private static MetaProviderCollection _all;

    #endregion

    # region Constructors

    public MetaProviderCollection() : base(PluginDiscoveryMode.ScanBaseFolder)
    {
    }

    #endregion

    # region Properties

    public static MetaProviderCollection All
    {
      get
      {
        // The first read of All creates the instance. It loads plugins from the "plugins" folder
        // under the application base directory, then calls the parameterless Load, then records
        // the type names for analytics under "MetaProviders". Later reads return the cached
        // instance without loading again.
        var result = _all;

        if (result == null)
        {
          _all = new MetaProviderCollection();
          _all.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plugins"));
          _all.Load();

          AnalyticsHelper.AddTypeNames<IMetaProvider>("MetaProviders", _all);
        }

        return _all;
      }
    }

    #endregion
  }
}
