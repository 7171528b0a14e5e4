/*
 * Settable proxy configuration: whether to use a proxy or the system one, its address and port,
 * credentials, and which addresses bypass it.
 */
namespace Cyotek.Net.Http
{
  public interface IProxySettings
  {
    #region Properties

    string Address { get; set; }

    string[] BypassList { get; set; }

    bool BypassOnLocal { get; set; }

    string Domain { get; set; }

    string Password { get; set; }

    int Port { get; set; }

    bool UseDefaultCredentials { get; set; }

    bool UseProxy { get; set; }

    string UserName { get; set; }

    bool UseSystemProxy { get; set; }

    #endregion
  }
}
