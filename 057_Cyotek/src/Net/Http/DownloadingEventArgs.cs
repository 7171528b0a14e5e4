using System.ComponentModel;

namespace Cyotek.Net.Http
{
  /// <summary>
  /// Raised before a response body is read; setting Cancel skips the body.
  /// </summary>
  public class DownloadingEventArgs : CancelEventArgs
  {
    #region Constructors

    public DownloadingEventArgs(IHttpResponse response)
    {
      this.Response = response;
    }

    #endregion

    #region Properties

    public IHttpResponse Response { get; }

    #endregion
  }
}
