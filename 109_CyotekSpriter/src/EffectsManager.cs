/*
 * Plugin manager for effect definitions, discovered in the calling assembly. All gives a shared
 * instance that Effect uses to resolve definition names.
 */
namespace Cyotek.Spriter
{
  public class EffectsManager : PluginManager<IEffectDefinition>
  {
    private static EffectsManager _all;

    public EffectsManager()
      : base(PluginDiscoveryMode.CallingAssembly)
    {
    }

    public static EffectsManager All
    {
      get
      {
        EffectsManager result;

        result = _all;

        // The shared manager is created on first access and reused afterwards.
        if (result == null)
        {
          result = new EffectsManager();
          _all = result;
        }

        return result;
      }
    }
  }
}
