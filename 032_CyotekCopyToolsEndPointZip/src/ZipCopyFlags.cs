using System;

namespace Cyotek.CopyTools.EndPoint.Zip
{
  /// <summary>
  /// How a Zip destination writes its archive (values as 034's migration writes them).
  /// </summary>
  [Flags]
  public enum ZipCopyFlags
  {
    None = 0,

    StartNewFile = 1,

    DoNotUseDestinationForTemporaryArchive = 2,

    UseZip64 = 4
  }
}
