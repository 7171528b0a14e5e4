using System;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Flags, so Read | Write (3) means both directions.
  /// </summary>
  [Flags]
  public enum PersistenceOptions
  {
    None = 0,
    Read = 1,
    Write = 2,
  }
}
