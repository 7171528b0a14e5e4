using System;

namespace Cyotek
{
  /// <summary>
  /// Indicates the type of changes that occur on a <see cref="System.Collections.IList"/>.
  /// </summary>
  [Flags]
  public enum ChangeType
  {
    /// <summary>
    /// Flag values can be combined to describe several changes at once.
    /// </summary>
    None = 0,
    Insert = 1,
    Remove = 2,
    Replace = 4,
    Clear = 8,
    Added = Insert,
    Removed = Remove,
    ItemAdded = Insert,
    ItemRemoved = Remove,
    ItemChanged = Replace,
    Reset = Clear,
    Cleared = Clear,

    // names the crawler UI (077) uses for these values
    Add = Insert
  }
}
