/*
 * Holds the preset manager's texts: names for two built-in presets, the preset file extension and
 * search pattern, and a not-found message whose {0} takes the preset name.
 */
namespace Cyotek.ApplicationServices.ResourceManager
{
  /// <summary>
  /// Texts of the preset manager.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string DefaultPresetName = "Default";

    public const string LastUsedPresetName = "Last Used";

    public const string PresetExtension = ".json";

    /// <summary>
    /// A wildcard pattern matching the same extension as PresetExtension.
    /// </summary>
    public const string PresetFilter = "*.json";

    public const string PresetNotFoundError = "The preset \"{0}\" was not found.";

    #endregion
  }
}
