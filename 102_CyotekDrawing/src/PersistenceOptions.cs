/*
 * Bit flags for reading and writing; Read and Write can combine, None is zero.
 */
using System;

namespace Cyotek.Drawing
{
  [Flags]
  public enum PersistenceOptions
  {
    None = 0,

    Read = 1 << 0,

    Write = 1 << 1
  }
}
