using System.Net;

namespace Cyotek.Net.Http
{
  partial class HttpClient
  {
    #region Constants

    public const string MethodGet = "GET";

    public const string MethodHead = "HEAD";

    public const string MethodPost = "POST";

    public const string DefaultMethod = MethodGet;

    #endregion

    #region Properties

    /// <summary>
    /// Redirects followed when AllowAutoRedirect is set; zero or less keeps the framework default.
    /// </summary>
    public int MaximumAutomaticRedirections { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Sends the built request. Error statuses (4xx, 5xx, 304) come back as responses rather than
    /// exceptions, so callers can inspect them.
    /// </summary>
    protected virtual HttpWebResponse ProcessWebRequest(IHttpRequest request, HttpWebRequest wreq)
    {
      if (this.MaximumAutomaticRedirections > 0)
      {
        wreq.MaximumAutomaticRedirections = this.MaximumAutomaticRedirections;
      }

      try
      {
        return (HttpWebResponse)wreq.GetResponse();
      }
      catch (WebException ex) when (ex.Response is HttpWebResponse)
      {
        return (HttpWebResponse)ex.Response;
      }
    }

    #endregion
  }
}
