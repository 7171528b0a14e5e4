namespace Cyotek.Net
{
  /// <summary>
  /// Defines the modes available when transferring data between the client and the FTP server.
  /// </summary>
  public enum FtpTransferMode
  {
    /// <summary>
    /// The server uses a local port for any data transfer requests.
    /// </summary>
    /// <remarks>
    /// Not supported on Crypt mode
    /// </remarks>
    Active = 1,
    /// <summary>
    /// The server uses a remote port for any data transfer requests.
    /// </summary>
    Passive = 2
  }
}
