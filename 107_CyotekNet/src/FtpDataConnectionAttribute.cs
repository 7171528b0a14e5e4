using System;

namespace Cyotek.Net
{
  /// <summary>
  /// Indicates that an FTP command is expected to open a data connection.
  /// </summary>
  internal sealed class FtpDataConnectionAttribute : Attribute
  {
    #region Constructors

    /// <summary>
    /// Marker attribute with no data; its presence on a command is the whole signal.
    /// </summary>
    public FtpDataConnectionAttribute()
    {
    }

    #endregion
  }
}
