using System;

namespace Cyotek.Net
{
  /// <summary>
  /// One LIST line taken apart by <see cref="LegacyParser"/>; Name is null when the line was not understood.
  /// </summary>
  public sealed class FtpParseInfo
  {
    #region Properties

    public bool IsDirectory { get; set; }

    public DateTime Modified { get; set; }

    public string Name { get; set; }

    public long Size { get; set; }

    #endregion
  }
}
