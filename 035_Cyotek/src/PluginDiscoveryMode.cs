namespace Cyotek
{
  /// <summary>
  /// Indicates how a plugin was discovered. This can be used, for example, to only display plugins that were loaded as dynamic assemblies.
  /// </summary>
  public enum PluginDiscoveryMode
  {
    /// <summary>
    /// No specific discovery mode.
    /// </summary>
    Default,

    /// <summary>
    /// The plugin was discovered by searching assemblies.
    /// </summary>
    Probe,

    /// <summary>
    /// The plugin was discovered by checking assemblies for an embedded XML manifest.
    /// </summary>
    Manifest,

    /// <summary>
    /// The plugin was discovered by checking for an external file.
    /// </summary>
    FileManifest
  }
}
