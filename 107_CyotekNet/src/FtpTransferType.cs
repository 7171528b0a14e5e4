namespace Cyotek.Net
{
  /// <summary>
  /// Defines the types of file transfers transfer method.
  /// </summary>
  public enum FtpTransferType
  {
    /// <summary>
    /// Automatic detection of transfer type based on the file extension.
    /// </summary>
    Default,
    /// <summary>
    /// All transfers over this connection are to be ASCII.
    /// </summary>
    Ascii,
    /// <summary>
    /// All transfers over this connection are to be binary.
    /// </summary>
    Binary
  }
}
