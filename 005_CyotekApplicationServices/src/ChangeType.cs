using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Describes how an item within a collection should be modified.
  /// </summary>
  [Flags]
  public enum ChangeType
  {
    /// <summary>No change.</summary>
    None = 0,

    /// <summary>Item should be inserted.</summary>
    Insert = 1,

    /// <summary>Item should be removed.</summary>
    Remove = 2,

    /// <summary>Item should be replaced.</summary>
    Replace = 4,

    /// <summary>All items should be removed.</summary>
    Clear = 8,
  }
}
