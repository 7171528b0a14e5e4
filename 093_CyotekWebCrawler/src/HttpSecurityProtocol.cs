namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Flags enum, so several protocols can be enabled at once; for example Tls12 and Tls13 together
  /// give 24.
  /// </summary>
  [System.Flags]
  public enum HttpSecurityProtocol
  {
    None = 0,

    /// <summary>
    /// Specifies the SSL 3.0 security protocol.
    /// </summary>
    Ssl3 = 1 << 0,

    /// <summary>
    /// Specifies the TLS 1.0 security protocol.
    /// </summary>
    Tls10 = 1 << 1,

    /// <summary>
    /// Specifies the TLS 1.1 security protocol.
    /// </summary>
    Tls11 = 1 << 2,

    /// <summary>
    /// Specifies the TLS 1.2 security protocol.
    /// </summary>
    Tls12 = 1 << 3,

    /// <summary>
    /// Specifies the TLS 1.3 security protocol.
    /// </summary>
    Tls13 = 1 << 4,
    Default = None,

    // names the crawler UI (077) uses for these values
    Tls = Tls10
  }
}
