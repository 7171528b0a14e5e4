using System;

namespace Cyotek.Net
{
  /// <summary>
  /// Optional commands a server announced in its FEAT reply.
  /// </summary>
  [Flags]
  public enum FtpCapabilities
  {
    None = 0,

    /// <summary>MDTM</summary>
    GetLastModified = 1,

    /// <summary>MFMT</summary>
    SetLastModified = 2,

    /// <summary>MFCT</summary>
    SetCreated = 4
  }
}
