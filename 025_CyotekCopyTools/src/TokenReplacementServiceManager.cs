/*
 * Provides a single shared set of token replacement services. A static constructor builds it once,
 * loading plugins from "plugins" and then from this assembly. CreateManager wraps that shared set
 * in a new TokenServiceManager and resets it before handing it out.
 */
namespace Cyotek.CopyTools
{
  public class TokenReplacementServiceManager : PluginManager<ITokenReplacementService>
  {
    private static readonly TokenReplacementServiceManager _all;

    #region  Constructors 

    static TokenReplacementServiceManager()
    {
      _all = new TokenReplacementServiceManager();

      _all.Load("plugins");

      _all.LoadAssembly(typeof(TokenReplacementServiceManager).Assembly);
    }

    /// <summary>
    /// ManualOnly is passed to the base, so the static constructor loads the plugins explicitly.
    /// </summary>
    public TokenReplacementServiceManager() : base(PluginDiscoveryMode.ManualOnly)
    {
    }

    #endregion

    #region  Public Properties 

    public static TokenReplacementServiceManager All
    {
      get
      {
        return _all;
      }
    }

    #endregion

    #region  Public Static Methods 

    public static TokenServiceManager CreateManager()
    {
      TokenServiceManager result;

      result = new TokenServiceManager(TokenReplacementServiceManager.All);
      result.Reset();

      return result;
    }

    #endregion

  }
}
