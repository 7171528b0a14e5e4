/*
 * Keeps one shared set of endpoint definitions, loaded from endpointdefinitions.xml when the type
 * is first used, and creates endpoint configurations from it by config name.
 */
using System.Collections.Generic;

namespace Cyotek.CopyTools
{
  public class EndPointManager : PluginManager<EndPointDefinition>
  {
    #region Static Fields

    private static readonly EndPointManager _all;

    #endregion Static Fields

    #region Constructors

    static EndPointManager()
    {
      _all = new EndPointManager();

      _all.Load("endpointdefinitions.xml");
    }

    public EndPointManager()
      : base(PluginDiscoveryMode.Extended)
    {
    }

    #endregion Constructors

    #region Properties

    public static EndPointManager All => _all;

    #endregion Properties

    #region Methods

    public EndPointConfiguration CreateConfiguration(string configName)
    {
      EndPointConfiguration result;

      result = null;

      foreach (KeyValuePair<string, EndPointDefinition> pair in this.Plugins)
      {
        // Names match case-insensitively and the first match wins; an unknown name leaves the
        // result null.
        if (string.Equals(configName, pair.Value.ConfigName, System.StringComparison.OrdinalIgnoreCase))
        {
          result = pair.Value.CreateEndPointConfiguration();

          break;
        }
      }

      return result;
    }

    #endregion Methods
  }
}
