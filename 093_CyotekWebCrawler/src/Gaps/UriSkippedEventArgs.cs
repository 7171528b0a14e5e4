using System;
using System.Net;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Event data for an address the crawler did not download, with the reason.
  /// </summary>
  public class UriSkippedEventArgs : UriEventArgs
  {
    #region Constructors

    public UriSkippedEventArgs(Uri uri, SkipReason reason, HttpStatusCode statusCode)
      : base(uri, statusCode)
    {
      this.Reason = reason;
    }

    #endregion

    #region Properties

    public SkipReason Reason { get; }

    #endregion
  }
}
