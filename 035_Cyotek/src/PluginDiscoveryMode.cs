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
    FileManifest,

    /// <summary>
    /// Plugins are found by searching the assemblies in the given folder.
    /// </summary>
    Path = 4,

    /// <summary>
    /// Plugins are found by searching the assemblies in a named plugin folder.
    /// </summary>
    Named = 8,

    /// <summary>
    /// Plugins are found by searching the assemblies in a folder.
    /// </summary>
    Directory = 16,

    /// <summary>
    /// Plugins are found by searching the assemblies in the application's base folder.
    /// </summary>
    ScanBaseFolder = 32,

    /// <summary>
    /// Plugins are found by searching the assembly files in a folder.
    /// </summary>
    FileAssemblies = 64,

    /// <summary>
    /// Plugins are found by searching the assemblies in a folder, extending the built in set.
    /// </summary>
    Extended = 128,

    /// <summary>
    /// Plugins are found by searching the assemblies beside the calling application.
    /// </summary>
    CallingAssembly = 256,

    /// <summary>
    /// No discovery; plugins are only added explicitly.
    /// </summary>
    ManualOnly = 512
  }
}
