using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies the features supported by a file type.
  /// </summary>
  [Flags]
  public enum FileTypeFeatures
  {
    /// <summary>
    /// No features.
    /// </summary>
    None = 0,
    /// <summary>
    /// New documents can be created.
    /// </summary>
    New = 1 << 0,
    /// <summary>
    /// Documents can be loaded.
    /// </summary>
    Load = 1 << 1,
    /// <summary>
    /// Documents can be saved.
    /// </summary>
    Save = 1 << 2,
    /// <summary>
    /// Progress is reported.
    /// </summary>
    Progress = 1 << 3,
    /// <summary>
    /// The file type is hidden.
    /// </summary>
    Hidden = 1 << 4,
    /// <summary>
    /// Multiple instances are allowed.
    /// </summary>
    MultipleInstances = 1 << 5,
    // Members the callers of both framework generations use (same-meaning names share a value).
    Read = Load,
    CanRead = Load,
    Write = Save,
    CanWrite = Save
  }
}
